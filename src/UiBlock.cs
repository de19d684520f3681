/*
 * A board block holding its grid row and column, a color that picks its sprite, and a movement
 * status. OneMoveBlock and OneMoveDestroyBlock act only on a block in STOP. They record the
 * current position as StartPosition, set EndPosition one block size away in the given direction,
 * and switch the status to MOVE or MOVEDESTROY. blockSize comes only from SetBlockScale; until
 * that is called it stays zero, and every target equals its start.
 */
using UnityEngine;
using UnityEngine.UI;
public class UiBlock : MonoBehaviour {

	[SerializeField]
	private Sprite[] sBlockImages;

	[SerializeField]
	private float sSpeed;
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

	public int Status
	{
		get{return status;}
		set{ status = value;}

	}

	public int Row {
		get{ return row; }
		set{ row = value; }
	}

	public int Column {
		get{ return column; }
		set{ column = value; }
	}

	public BlockColor CurrentColor {
		get{ return currentColor; }
		set{ currentColor = value;
			// The enum value is used as an index into sBlockImages, so the array must hold a
			// sprite at every color value that is assigned.
			gameObject.GetComponent<Image> ().sprite = sBlockImages [(int)value];
		}
	}
	public BlockStatus CurrentStatus {
		get{ return currentStatus; }
		set {
			// The log runs before the assignment, so it shows the old status, not the new one.
			Debug.Log ( 
				string.Format ("this.name = {0}, currentStatus = {1}", 
				               name, currentStatus));
			currentStatus = value;
		}
	}

	public Vector3 CurrentPosition {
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

	// Use this for initialization
	void Start () {
		CurrentPosition = this.transform.position;

	}

	public void SetBlockScale(){
		blockSize = CalculateBlockSize ();
	}

	public void SetMakeOn(){
		// With VisibleOutsideMask the sprite is hidden inside any SpriteMask; None makes it ignore
		// masks again.
		GetComponent<SpriteRenderer> ().maskInteraction = SpriteMaskInteraction.VisibleOutsideMask;
	}

	public void SetMakeOff(){
		GetComponent<SpriteRenderer> ().maskInteraction = SpriteMaskInteraction.None;

	}
	public void Move(float distance){
		// Places the block at the world origin and targets one block width to its right.
		transform.position = new Vector3 (0.0f, 0.0f, 0.0f);
		
		StartPosition = transform.position;
		EndPosition = new Vector2 (StartPosition.x + blockSize.x, StartPosition.y);
		CurrentStatus = BlockStatus.MOVE;
	
	}

	public void OneMoveBlock(BlockMoveDirection dir){

		// Requests are ignored unless the block is stopped, so a second request during a move does
		// not reset its start or target.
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
				// Only the LEFT case also refreshes CurrentPosition.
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
			}
		}
	}

	public void OneMoveDestroyBlock(BlockMoveDirection dir){
		
		// Same targets as OneMoveBlock; only the resulting status, MOVEDESTROY, differs.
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
				Debug.Log (string.Format (
					            "OneMoveDestroy Block block name = {0}, column={1}, row={2}, StartPosition = {3}, endPosition={4}, blocksize = {5}, status = {6}",
					            name, Column, Row, StartPosition, EndPosition,blockSize,CurrentStatus));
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
			}
		}
	}

	private Vector2 CalculateBlockSize(){
		
		// World size is the sprite's pixel size divided by pixels per unit, times the lossy scale.
		// Example: a 128×128 sprite at 100 PPU under scale 0.5 gives 0.64 × 0.64 units.
		Vector2 spriteSize = GetComponent<SpriteRenderer> ().sprite.rect.size;
		float spritePPU = GetComponent<SpriteRenderer> ().sprite.pixelsPerUnit;
		Vector2 tempBlockSize = spriteSize / spritePPU;
		tempBlockSize.x *= transform.lossyScale.x;
		tempBlockSize.y *= transform.lossyScale.y;
		return tempBlockSize;

	}

	// Update is called once per frame
	void Update () {
	}
}
