/*
 * Test harness for block prefabs: it loads sprite sets from Resources into a Block's image array,
 * spawns single blocks with a chosen BlockColor, and lays out a 4x4 grid of clones that BlocksInit
 * can destroy. Start fills the prefab's images before any cloning, so the clones made right after
 * carry the type 1 sprites. vBlock keeps the first clone so BlockTypeChange2 can later restyle it.
 */
using UnityEngine;

public class PrefabsTest : MonoBehaviour
{
    [SerializeField]
    private GameObject sPrefabs;
    private GameObject vBlock;
    private GameObject[,] GameBoard;

    private string blockImagePath = "BlockImages/block_type_";

    private void Start()
    {
        Debug.Log(string.Format("count = {0}", sPrefabs.GetComponent<Block>().sBlockImages.Length));
        ChangeSprite(1);

        GameObject obj = Instantiate(sPrefabs);
        vBlock = obj;
        obj.GetComponent<Block>().CurrentColor = BlockColor.BLACK;

        GameBoard = new GameObject[4, 4];
        MakeBoard();
    }

    private void MakeBoard()
    {
        // Cells sit one unit apart, centred on the origin: i=0, j=0 lands at (-1.5, 1.5) and i=3,
        // j=3 at (1.5, -1.5), so y steps down as i grows.
        Vector2 TempPos = Vector2.zero;
        float xPos = -1.5f, yPos = 1.5f;

        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                GameBoard[i, j] = Instantiate(sPrefabs);
                TempPos.x = xPos + j;
                TempPos.y = yPos - i;
                GameBoard[i, j].transform.position = TempPos;

                // Row takes j, the x step, and Column takes i, the y step.
                GameBoard[i, j].GetComponent<Block>().Row = j;
                GameBoard[i, j].GetComponent<Block>().Column = i;
                GameBoard[i, j].GetComponent<Block>().CurrentColor = BlockColor.WHITE;

                //뒤에 Sprite가 Mask 영역에 보이지 않도록 처리
                GameBoard[i, j].GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.VisibleOutsideMask;
            }
        }
    }

    public void BlockTypeChange()
    {
        ChangeSprite(2);

        GameObject obj = Instantiate(sPrefabs);
        obj.transform.position = new Vector2(1f, 1f);
        obj.GetComponent<Block>().CurrentColor = BlockColor.BLACK; 
    }

    public void BlockTypeChange2()
    {
        ChangeSprite2(3);

        vBlock.GetComponent<Block>().CurrentColor = BlockColor.WHITE;
    }

    public void BlocksInit()
    {
        // A second call returns here, since the board is set to null after destroying it; the two
        // logs of the first call read 16 and 0.
        if (GameBoard == null)
            return;

        Debug.Log(string.Format("+ GameBoard size = {0}", GameBoard.Length));

        foreach (GameObject obj in GameBoard)
        {
            Destroy(obj);
        }

        GameBoard = null;

        Debug.Log(string.Format("- GameBoard size = {0}", GameBoard == null ? 0 : GameBoard.Length));
    }

    private void ChangeSprite2(int blocktype)
    {
        // Loads sprites the same way as ChangeSprite, but into the image array of the kept clone
        // vBlock instead of the prefab.
        string imagepath = string.Format("{0}{1}/block_", blockImagePath, blocktype);

        for (int i = 0; i < 17; i++)
        {
            int imageID = i + 1;
            vBlock.GetComponent<Block>().sBlockImages[i] = Resources.Load<Sprite>(imagepath + imageID);
            Debug.Log(imagepath + imageID);
        }
    }

    private void ChangeSprite(int blocktype)
    {
        // For blocktype 3 the first path is BlockImages/block_type_3/block_1. Ids run 1 to 17 into
        // slots 0 to 16, so the image array needs at least 17 entries.
        string imagepath = string.Format("{0}{1}/block_", blockImagePath, blocktype);

        for (int i = 0; i < 17; i++)
        {
            int imageID = i + 1;
            sPrefabs.GetComponent<Block>().sBlockImages[i] = Resources.Load<Sprite>(imagepath + imageID);
            Debug.Log(imagepath + imageID);
        }
    }

    void Update()
    {
      
    }
}
