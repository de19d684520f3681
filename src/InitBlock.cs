/*
 * Moves a grid block one cell at a time in world space. OneMoveBlock (or Move) records a start
 * point, sets an end point one block size away and switches CurrentStatus to MOVE. FixedUpdate
 * then steps the transform by sSpeed on each physics tick toward that end point, and switches back
 * to STOP when it arrives. CurrentStatus is the flag the two halves share: a new move is accepted
 * only while it is STOP, and FixedUpdate moves the block only while it is MOVE. Row, Column and
 * Status are stored for other code and take no part in the motion.
 */
using UnityEngine;

public class InitBlock :MonoBehaviour
{
    // 블럭 버튼 타입 결정 0 1 2 3
    private BlockStatus status;

    public BlockStatus Status {
        get {
            return status;
        }
        set {
            status = value;
        }
    }

    // 블럭 배치시 지정될 그리드 행
    [SerializeField]
    private int row;

    // 블럭 배치시 지정될 그리드 열
    [SerializeField]
    private int column;

    public int Row {
        get {
            return row;
        }
        set {
            row = value;
        }
    }

    public int Column {
        get {
            return column;
        }
        set {
            column = value;
        }
    }

    /// <summary>
    /// Serialized, so the value set in the Inspector is the state at load; OneMoveBlock does
    /// nothing until this is STOP.
    /// </summary>
    [SerializeField]
    private BlockStatus currentStatus;

    public BlockStatus CurrentStatus {
        get {
            return currentStatus;
        }
        set {
            Debug.Log(string.Format("this.name = {0}, currentStatus = {1}", this.name, currentStatus));
            currentStatus = value;
        }
    }

	/// <summary>
	/// Sampled from the transform at the start of each MOVE tick; FixedUpdate computes the next
	/// step from this copy, not from the transform directly.
	/// </summary>
	private Vector3 currentPosition;

    public Vector3 CurrentPosition {
		get {
			return currentPosition;
		}
		set {
			currentPosition = value;
		}
	}

    /// <summary>
    /// World units moved per FixedUpdate tick. With blockSize 1, a move from x 0 to 1 goes 0.3,
    /// 0.6, about 0.9 and about 1.2, then snaps to 1 and stops, so each step takes five ticks and
    /// briefly overshoots.
    /// </summary>
    [SerializeField]
    private float sSpeed = 0.3f;

    private Vector2 blockSize = new Vector2(1f, 1f);

    private Vector2 startPosition;

    public Vector2 StartPosition {
        get {
            return startPosition;
        }
        set {
            startPosition = value;
        }
    }

    private Vector2 endPosition;

    public Vector2 EndPosition {
        get {
            return endPosition;
        }
        set {
            endPosition = value;
        }
    }

    private BlockMoveDirection currentDirection;

	public BlockMoveDirection CurrentDirection {
		get {
			return currentDirection;
		}
		set {
			currentDirection = value;
		}
	}

	private void Start() {
		CurrentPosition = transform.position;
	}

	/// <summary>
	/// Puts the block at the world origin and starts a one-block move to x 1. It leaves
	/// CurrentDirection unchanged, so FixedUpdate steps along whichever direction was set last.
	/// </summary>
	public void Move(float distance) {

        transform.position = new Vector3();

        StartPosition = transform.position;
        EndPosition = new Vector2(StartPosition.x + blockSize.x, StartPosition.y);

        CurrentStatus = BlockStatus.MOVE;
    }

    public void OneMoveBlock(BlockMoveDirection dir) {
        
        // Calls made while a move is in progress are dropped, not queued.
        if (CurrentStatus == BlockStatus.STOP) {

            CurrentDirection = dir;

            switch (dir) {

                case BlockMoveDirection.RIGHT:
                    
                    // The target is one blockSize from the current transform position; because
                    // each finished move snaps onto its end point, the next move starts from an
                    // exact cell.
                    StartPosition = transform.position;

                    EndPosition = new Vector2(StartPosition.x + blockSize.x, StartPosition.y);

                    CurrentStatus = BlockStatus.MOVE;

                    Debug.Log(string.Format("StartPosition.x = {0}, EndPosition.x = {1}", StartPosition.x, EndPosition.x));
                    break;

                case BlockMoveDirection.LEFT:

                    StartPosition = transform.position;
					CurrentPosition = StartPosition;
                    EndPosition = new Vector2(StartPosition.x - blockSize.x, StartPosition.y);

                    CurrentStatus = BlockStatus.MOVE;
                    break;

                case BlockMoveDirection.UP:

                    StartPosition = transform.position;
                    EndPosition = new Vector2(StartPosition.x, StartPosition.y + blockSize.y);

                    CurrentStatus = BlockStatus.MOVE;
                    break;

                case BlockMoveDirection.DOWN:

                    StartPosition = transform.position;
                    EndPosition = new Vector2(StartPosition.x, StartPosition.y - blockSize.y);

                    CurrentStatus = BlockStatus.MOVE;
                    break;
            }
        }
    }

	private void FixedUpdate() {
		
        if(this.name == "Block(Clone)(Clone)") {
            Debug.Log(string.Format("this.name = {0} update status = {1}, update dir = {2}", this.name, CurrentStatus, CurrentDirection));
        }

        // Only MOVE has work; any other status leaves the block where it is.
        switch (CurrentStatus) {


            case BlockStatus.MOVE:

				CurrentPosition = transform.position;

				switch (CurrentDirection) {
					
					case BlockMoveDirection.RIGHT:
						
                        Debug.Log(string.Format("Right Move"));

						Debug.Log(string.Format("name = {0}, CurrentPosition.x = {1}, EndPosition.x = {2}, CurrentStatus = {3}", this.name, CurrentPosition.x, EndPosition.x, CurrentStatus));

						// A tick that lands short keeps stepping. Once the block is at or past the
						// target it snaps to EndPosition, which also sets z to 0 because
						// EndPosition is a Vector2.
						if (CurrentPosition.x < EndPosition.x) {
                            transform.position = new Vector3(CurrentPosition.x + sSpeed, CurrentPosition.y);
                        } else if (CurrentPosition.x >= EndPosition.x) {
                            transform.position = EndPosition;
                            CurrentStatus = BlockStatus.STOP;
                        }
                        break;

                    case BlockMoveDirection.LEFT:

						if (CurrentPosition.x > EndPosition.x) {
                            transform.position = new Vector3(CurrentPosition.x - sSpeed, CurrentPosition.y);
                        } else if (CurrentPosition.x <= EndPosition.x) {
                            transform.position = EndPosition;
                            CurrentStatus = BlockStatus.STOP;
                        }
                        break;

                    case BlockMoveDirection.UP:

						if (CurrentPosition.y < EndPosition.y) {
                            transform.position = new Vector3(CurrentPosition.x, CurrentPosition.y + sSpeed);	
                        } else if (CurrentPosition.y >= EndPosition.y) {
                            transform.position = EndPosition;
                            CurrentStatus = BlockStatus.STOP;
                        }
                        break;

                    case BlockMoveDirection.DOWN:

						if (CurrentPosition.y > EndPosition.y) {
                            transform.position = new Vector3(CurrentPosition.x, CurrentPosition.y - sSpeed);
                        } else if (CurrentPosition.y <= EndPosition.y) {
                            transform.position = EndPosition;
							CurrentPosition = EndPosition;
                            CurrentStatus = BlockStatus.STOP;
                        }
                        break;
                }

                break;
				
        }
    }
}
