/*
 * Fills a grid of icon buttons, one for each skin in GameManager.Skins. Each cell is a clone of
 * gridElement, placed in rows of gridX columns with a step of 70 units.
 */
using UnityEngine;

public class skinFiller : MonoBehaviour
{
    public GameObject gridElement;

    Vector3 startPos;

    public int gridX;

    GameObject gameManager;

    int xx = 0;
    int yy = 0;

    void Start()
    {
        gameManager = GameObject.Find("GameManager");

        startPos = gridElement.transform.localPosition;

        int count = gameManager.GetComponent<GameManager>().Skins.Length;

        Debug.Log(count);

        for (int i = 0; i < count; i++)
        {
            // The wrap check runs before placing, so with gridX 3, items 0 to 2 fill row 0 and
            // item 3 starts row 1 at column 0.
            if (xx > gridX - 1)
            {
                xx = 0;
                yy += 1;
            }

            // Each clone is named after its index i, which ties the cell to the skin at Skins[i].
            GameObject grid = Instantiate(gridElement, gridElement.transform.position, gridElement.transform.rotation);
            grid.name = "" + i;

            grid.transform.parent = transform;

            // Setting the parent keeps the world scale, so the local scale is adjusted; dividing
            // the template scale by the clone's scale converts the 70-unit step before the clone's
            // local scale is reset.
            float scaleRatio = gridElement.transform.localScale.x / grid.transform.localScale.x;

            grid.transform.position = grid.transform.position + new Vector3(xx * 70 * scaleRatio, -yy * 70 * scaleRatio, 0);
            grid.transform.localScale = gridElement.transform.localScale;

            foreach(Transform child in grid.transform)
            {
                if(child.name == "skin_ico")
                {
                    // Only a child named "skin_ico" gets a sprite, taken from the Icon of the
                    // Controll component on the skin at the same index.
                    child.GetComponent<UnityEngine.UI.Image>().sprite = gameManager.GetComponent<GameManager>().Skins[i].GetComponent<Controll>().Icon;
                }
            }

            xx += 1;
        }
    }
}
