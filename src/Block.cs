/*
 * Each grid block is a sprite that, once given a one-step move or a scale pulse, animates itself
 * from Update. OneMoveBlock and OneMoveDestroyBlock record a start and end point one block size
 * away and switch the status to MOVE or MOVEDESTROY. ScaleUp and OneTimeScaleUP start a
 * three-phase scale pulse (SCALE1, SCALE2, SCALE3). Update then advances whichever state is active
 * and ends it in STOP, or destroys the object. SetBlockScale must be called before any move,
 * because moves step by the stored block size.
 */
using UnityEngine;

public class Block : MonoBehaviour {

	[SerializeField]
	public Sprite[] sBlockImages;

	[SerializeField]
	private float sSpeed;

	[SerializeField]
	private GameObject sSelectImage;

	/// <summary>
	/// Set only through SetBlockScale and never computed here. While it stays zero, EndPosition
	/// equals StartPosition, so the first Update snaps the block in place and stops it.
	/// </summary>
	private Vector2 blockSize;

	private int status;

	[SerializeField]
	private int row;

	[SerializeField]
	private int column;

	private BlockColor currentColor;

	[SerializeField]
	private BlockStatus currentStatus;

	private Vector3 currentPosition;

	private Vector2 startPosition;

	private Vector2 endPosition;

	private BlockMoveDirection currentDirection;

	[SerializeField]
	private float sScaleSpeed;

	private Vector2 startScale;

	private Vector2 endScale;

	/// <summary>
	/// Counted down in every SCALE state. Growth or shrinking only begins once it reaches zero or
	/// below, and it is never reset here.
	/// </summary>
	private float delayTime;

	public int Status {
		get { return status; }
		set { status = value; }
	}

	public int Row {
		get { return row; }
		set { row = value; }
	}

	public int Column {
		get { return column; }
		set { column = value; }
	}

	public BlockColor CurrentColor {
		get { return currentColor; }
		set {
			currentColor = value;
			// Changing the color also swaps the sprite. An enum value past the array length
			// throws.
			transform.GetComponent<SpriteRenderer> ().sprite = sBlockImages [(int)value];
		}
	}

	public BlockStatus CurrentStatus {
		get { return currentStatus; }
		set { currentStatus = value; }
	}

	public Vector3 CurrentPosition{
		get { return currentPosition; }
		set { currentPosition = value; }
	}

	public Vector2 StartPosition {
		get{ return startPosition; }
		set{ startPosition = value; }
	}

	public Vector2 EndPosition {
		get{ return endPosition; }
		set{ endPosition = value; }
	}

	public BlockMoveDirection CurrentDirection {
		get{ return currentDirection; }
		set{ currentDirection = value; }
	}

	public Vector2 StartScale {
		get{ return startScale; }
		set{ startScale = value; }
	}

	public Vector2 EndScale {
		get{ return endScale; }
		set{ endScale = value; }
	}

	public float DelayTime {
		get{ return delayTime; }
		set{ delayTime = value; }
	}

	// Use this for initialization
	void Start () {
		// Caches the spawn position. Update overwrites it from transform.position on each MOVE or
		// MOVEDESTROY frame.
		CurrentPosition = transform.position;
	}

	public void ShowSelectOnOff(bool onoff) {
		sSelectImage.SetActive (onoff);
	}

	public void PlaySelectAnim() {
		gameObject.GetComponent<Animator> ().SetTrigger ("Select");
		ShowSelectOnOff (true);
	}

	public void PlayIdleAnim() {
		gameObject.GetComponent<Animator> ().SetTrigger ("Idle");
		ShowSelectOnOff (false);
	}

	// 블럭 크기확인
	public void SetBlockScale(Vector2 pBlockSize) {
		blockSize = pBlockSize;
	}

	public void SetMakeOn(){
		GetComponent<SpriteRenderer> ().maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
	}

	public void SetMakeOff() {
		GetComponent<SpriteRenderer> ().maskInteraction = SpriteMaskInteraction.None;
	}

	/// <summary>
	/// Only arms the pulse. The actual scaling happens frame by frame in Update, and startScale is
	/// then overwritten as the running scale.
	/// </summary>
	public void ScaleUp(Vector2 start, Vector2 end) {
		startScale = start;
		endScale = end;
		CurrentStatus = BlockStatus.SCALE1;

		Debug.Log ("ScaleUp");
	}

	public void OneTimeScaleUP() {
		Vector2 zeroScale = new Vector2 (0.0f, 0.0f);
		Vector2 originalScale = transform.localScale;

		// Collapses the block to zero so the pulse grows it from nothing back to its authored
		// scale.
		transform.localScale = zeroScale;

		ScaleUp (zeroScale, originalScale);


		Debug.Log (string.Format ("startScale x={0}, y={1}, endScale x={2}, y={3}", zeroScale.x, zeroScale.y, originalScale.x, originalScale.y));

		Debug.Log ("OneTimeScaleUP");
	}

	public void Move(float distance) {
		// Places the block at the world origin and targets one block width to the right. The
		// distance argument is not read, and Update steps along whatever CurrentDirection already
		// holds.
		transform.position = new Vector3 (0.0f, 0.0f, 0.0f);
		StartPosition = transform.position;
		EndPosition = new Vector2 (StartPosition.x + blockSize.x, StartPosition.y);
		CurrentStatus = BlockStatus.MOVE;
	}

	public void OneMoveBlock(BlockMoveDirection dir) {
		// Requests are ignored unless the block is idle, so a call during a move or a scale pulse
		// does nothing.
		if (CurrentStatus == BlockStatus.STOP) {
			CurrentDirection = dir;

			switch (dir) {
			case BlockMoveDirection.RIGHT:
				StartPosition = transform.position;
				EndPosition = new Vector2 (StartPosition.x + blockSize.x, StartPosition.y);
				CurrentStatus = BlockStatus.MOVE;
				break;
			case BlockMoveDirection.LEFT:
				StartPosition = transform.position;
				CurrentPosition = StartPosition;
				EndPosition = new Vector2 (StartPosition.x - blockSize.x, StartPosition.y);
				CurrentStatus = BlockStatus.MOVE;
				break;
			case BlockMoveDirection.UP:
				StartPosition = transform.position;
				EndPosition = new Vector2 (StartPosition.x, StartPosition.y + blockSize.y);
				CurrentStatus = BlockStatus.MOVE;
				break;
			case BlockMoveDirection.DOWN:
				StartPosition = transform.position;
				EndPosition = new Vector2 (StartPosition.x, StartPosition.y - blockSize.y);
				CurrentStatus = BlockStatus.MOVE;
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Same targets as OneMoveBlock, but MOVEDESTROY makes Update destroy the GameObject on arrival
	/// instead of stopping.
	/// </summary>
	public void OneMoveDestroyBlock(BlockMoveDirection dir) {
		if (CurrentStatus == BlockStatus.STOP) {
			CurrentDirection = dir;

			switch (dir) {
			case BlockMoveDirection.RIGHT:
				StartPosition = transform.position;
				EndPosition = new Vector2 (StartPosition.x + blockSize.x, StartPosition.y);
				CurrentStatus = BlockStatus.MOVEDESTROY;
				break;
			case BlockMoveDirection.LEFT:
				StartPosition = transform.position;
				CurrentPosition = StartPosition;
				EndPosition = new Vector2 (StartPosition.x - blockSize.x, StartPosition.y);
				CurrentStatus = BlockStatus.MOVEDESTROY;
				break;
			case BlockMoveDirection.UP:
				StartPosition = transform.position;
				EndPosition = new Vector2 (StartPosition.x, StartPosition.y + blockSize.y);
				CurrentStatus = BlockStatus.MOVEDESTROY;
				break;
			case BlockMoveDirection.DOWN:
				StartPosition = transform.position;
				EndPosition = new Vector2 (StartPosition.x, StartPosition.y - blockSize.y);
				CurrentStatus = BlockStatus.MOVEDESTROY;
				break;
			default:
				break;
			}
		}
	}

	// 설정된 블럭 크기를 구하기 위해
	Vector2 CalculateBlockSize() {
		// Converts the sprite's pixel rectangle to world units and applies the accumulated parent
		// scale. For example, 128 px at 100 pixels per unit under lossyScale 0.5 gives 0.64 units.
		Vector2 unitSize = GetComponent<SpriteRenderer>().sprite.rect.size;
		float pixelsPerUnit = GetComponent<SpriteRenderer>().sprite.pixelsPerUnit;

		Vector2 worldSpaceSize = unitSize / pixelsPerUnit;

		worldSpaceSize.x *= transform.lossyScale.x;
		worldSpaceSize.y *= transform.lossyScale.y;

		return worldSpaceSize;
	}

	// Update is called once per frame
	void Update () {

		switch (CurrentStatus) {
		case BlockStatus.MOVE:
			// Re-reads the real position each frame so the step starts from where the previous
			// frame left the block.
			CurrentPosition = transform.position;

			switch (CurrentDirection) {
			case BlockMoveDirection.RIGHT:
				if (CurrentPosition.x < EndPosition.x) {
					// With sSpeed 5 and deltaTime 0.02 the block advances 0.1 per frame, so a
					// 1-unit block size takes about 10 frames.
					transform.position = new Vector2 (CurrentPosition.x + (sSpeed * Time.deltaTime), CurrentPosition.y);
				}
				else if (CurrentPosition.x >= EndPosition.x) {
					// Snapping to EndPosition removes any overshoot from the last fixed-size step
					// and leaves the block exactly on the grid point.
					transform.position = EndPosition;
					CurrentStatus = BlockStatus.STOP;
				}
				break;
			case BlockMoveDirection.LEFT:
				if (CurrentPosition.x > EndPosition.x) {
					transform.position = new Vector2 (CurrentPosition.x - (sSpeed * Time.deltaTime), CurrentPosition.y);
				}
				else if (CurrentPosition.x <= EndPosition.x) {
					transform.position = EndPosition;
					CurrentStatus = BlockStatus.STOP;
				}
				break;
			case BlockMoveDirection.UP:
				if (CurrentPosition.y < EndPosition.y) {
					transform.position = new Vector2 (CurrentPosition.x, CurrentPosition.y + (sSpeed * Time.deltaTime) );
				}
				else if (CurrentPosition.y >= EndPosition.y) {
					transform.position = EndPosition;
					CurrentStatus = BlockStatus.STOP;
				}
				break;
			case BlockMoveDirection.DOWN:
				if (CurrentPosition.y > EndPosition.y) {
					transform.position = new Vector2 (CurrentPosition.x, CurrentPosition.y - (sSpeed * Time.deltaTime) );
				}
				else if (CurrentPosition.y <= EndPosition.y) {
					transform.position = EndPosition;
					CurrentPosition = EndPosition;
					CurrentStatus = BlockStatus.STOP;
				}
				break;
			default:
				break;
			}

			break;
		case BlockStatus.MOVEDESTROY:
			CurrentPosition = transform.position;

			switch (CurrentDirection) {
			case BlockMoveDirection.RIGHT:
				if (CurrentPosition.x < EndPosition.x) {
					transform.position = new Vector2 (CurrentPosition.x + (sSpeed * Time.deltaTime), CurrentPosition.y);
				}
				else if (CurrentPosition.x >= EndPosition.x) {
					transform.position = EndPosition;
					// The object is destroyed in the same frame it reaches the target.
					Destroy (gameObject);
				}
				break;
			case BlockMoveDirection.LEFT:
				if (CurrentPosition.x > EndPosition.x) {
					transform.position = new Vector2 (CurrentPosition.x - (sSpeed * Time.deltaTime), CurrentPosition.y);
				}
				else if (CurrentPosition.x <= EndPosition.x) {
					transform.position = EndPosition;
					Destroy (gameObject);
				}
				break;
			case BlockMoveDirection.UP:
				if (CurrentPosition.y < EndPosition.y) {
					transform.position = new Vector2 (CurrentPosition.x, CurrentPosition.y + (sSpeed * Time.deltaTime) );
				}
				else if (CurrentPosition.y >= EndPosition.y) {
					transform.position = EndPosition;
					Destroy (gameObject);
				}
				break;
			case BlockMoveDirection.DOWN:
				if (CurrentPosition.y > EndPosition.y) {
					transform.position = new Vector2 (CurrentPosition.x, CurrentPosition.y - (sSpeed * Time.deltaTime) );
				}
				else if (CurrentPosition.y <= EndPosition.y) {
					transform.position = EndPosition;
					Destroy (gameObject);
				}
				break;
			default:
				break;

			}
			break;

		case BlockStatus.SCALE1:
			Debug.Log ("BlockStatus.SCALE1");
			DelayTime -= Time.deltaTime;

			if (DelayTime <= 0) {
				// Only x is compared, while both axes grow by the same amount. With endScale 1,
				// sScaleSpeed 2 and deltaTime 0.02, growth is 0.04 per frame, about 25 frames from
				// zero.
				if (startScale.x < endScale.x) {
					transform.localScale = new Vector2 (startScale.x + (sScaleSpeed * Time.deltaTime), startScale.y + sScaleSpeed * Time.deltaTime);
					startScale = transform.localScale;
				} else if (startScale.x >= endScale.x) {
					transform.localScale = endScale;
					CurrentStatus = BlockStatus.SCALE2;
				}
			}
			break;
		case BlockStatus.SCALE2:
			Debug.Log ("BlockStatus.SCALE2");
			DelayTime -= Time.deltaTime;

			if (DelayTime <= 0) {
				// Shrinks until x drops to 0.15 below the target, which produces the dip before
				// SCALE3 grows back. With target 1 it stops near 0.85.
				if (startScale.x > endScale.x - 0.15f) {
					transform.localScale = new Vector2 (startScale.x - (sScaleSpeed * Time.deltaTime), startScale.y - sScaleSpeed * Time.deltaTime);
					startScale = transform.localScale;
				} else if (startScale.x <= endScale.x - 0.15f) {
					// Keeps the current shrunken scale as the starting point for SCALE3.
					transform.localScale = startScale;
					CurrentStatus = BlockStatus.SCALE3;
				}
			}
			break;
		case BlockStatus.SCALE3:
			Debug.Log ("BlockStatus.SCALE3");
			DelayTime -= Time.deltaTime;

			if (DelayTime <= 0) {
				if (startScale.x < endScale.x) {
					transform.localScale = new Vector2 (startScale.x + (sScaleSpeed * Time.deltaTime), startScale.y + sScaleSpeed * Time.deltaTime);
					startScale = transform.localScale;
				} else if (startScale.x >= endScale.x) {
					transform.localScale = endScale;
					// Returning to STOP is what allows the move methods to accept requests again.
					CurrentStatus = BlockStatus.STOP;
				}
			}
			break;
		case BlockStatus.SELECT:
			break;
		default:
			break;
		}
	}
}
