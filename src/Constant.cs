/*
 * Shared enums and plain data types used across the game: block movement states, stage cell
 * states, move directions, play modes, the seventeen block colors, and the Level record that
 * StageViewController fills from one CSV line per stage.
 */
using UnityEngine;
public static class GPGSIds{
	public const string leaderboard_turnbrain = "YOUR_LEADERBOARD_ID";
}

public enum BlockStatus
{
	STOP = 0,
	MOVE = 1,
	MOVEDESTROY = 2,
	SCALE1 = 3,
	SCALE2 = 4,
	SCALE3 = 5,
	SELECT = 6,


}

/// <summary>
/// StageViewController marks stages before the saved complete-stage count CLEAR, the one at it
/// UNLOCK and later ones LOCK.
/// </summary>
public enum CellStateType
{
    LOCK =0,
    UNLOCK=1,
    CLEAR=2
}

public enum ButtonTypes
{
    NotDefined =0,
    Previous =1,
    Next=2
}
public enum BlockMoveDirection{
	LEFT=0,
	RIGHT=1,
	UP= 2, 
	DOWN= 3
}

public enum GameState{
	NORMAL = 0,
	TIMEATTACK =1
}

/// <summary>
/// UiBlock casts these values straight to indexes into its sprite array, so the sprite order must
/// follow these numbers.
/// </summary>
public enum BlockColor{
	BLACK = 0,
	WHITE = 1,	
	RED = 2,
	PINK = 3,
	PURPLE = 4,
	VIOLET = 5,
	GRAY = 6,
	MIDNIGHTBLUE = 7,
	SKYBLUE = 8,
	GREEN = 9,
	GREENYELLOW = 10,
	YELLOW = 11,
	ORANGE = 12,
	DARKGRAY = 13,
	LIGHTSALMON = 14,
	PAPAYAWHIP = 15,
	SIENNA = 16
}

public struct Level{
	public int levelNum;
	public int mode;
	public int modeValue;
	public int column;
	public int row;
	public int rotateCount;
	public System.Collections.Generic.List<SaveBlock> blockData;
	public System.Collections.Generic.List<int> shuffleColorData;
	public System.Collections.Generic.List<ShuffleMoveData> MoveData;
}

/// <summary>
/// Megacool capture method.
/// </summary>
public enum MegacoolCaptureMethod {
    BLIT = 0,
    SCREEN = 1,
    RENDER = 2,
}

public enum MouseMoveDirection {
	MOUSEMOVEUP = 0,
	MOUSEMOVEDOWN = 1,
	MOUSEMOVELEFT = 2,
	MOUSEMOVERIGHT = 3
}

/// <summary>
/// One target block of a stage: its board column and row and its BlockColor value.
/// </summary>
public class SaveBlock {
	public int column;
	public int row;
	public int color;
}

public class ShuffleMoveData {
}
