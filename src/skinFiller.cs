using UnityEngine;

public class skinFiller : MonoBehaviour
{
    public GameObject gridElement;

    Vector3 startPos;

    public int gridX;

    GameObject GameManager;

    int xx = 0;
    int yy = 0;

    /// <summary>
    /// Builds one cell per skin, gridX per row. With gridX 4, indices 0–3 form row 0 and 4–7 form
    /// row 1.
    /// </summary>
    void Start()
    {
        GameManager = GameObject.Find("GameManager");

        startPos = gridElement.transform.localPosition;

        int count = GameManager.GetComponent<GameManager>().Skins.Length;

        Debug.Log(count);

        for (int i = 0; i < count; i++)
        {
            if (xx > gridX - 1)
            {
                xx = 0;
                yy += 1;
            }

            GameObject grid = Instantiate(gridElement, gridElement.transform.position, gridElement.transform.rotation);
            // The cell is named by its index into Skins.
            grid.name = "" + i;

            grid.transform.parent = transform;

            // Reparenting keeps world size, so the ratio of template to clone scale adjusts the
            // 70-unit spacing.
            float pos = gridElement.transform.localScale.x / grid.transform.localScale.x;

            grid.transform.position = grid.transform.position + new Vector3(xx * 70 * pos, -yy * 70 * pos, 0);
            grid.transform.localScale = gridElement.transform.localScale;

            foreach(Transform skin in grid.transform)
            {
                if(skin.name == "skin_ico")
                {
                    // Every entry in Skins needs a Controll component that provides Icon.
                    skin.GetComponent<UnityEngine.UI.Image>().sprite = GameManager.GetComponent<GameManager>().Skins[i].GetComponent<Controll>().Icon;
                }
            }

            xx += 1;
        }
    }
}
