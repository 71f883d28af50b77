/*
 * Eases the camera toward a fixed offset from the hero after each frame's updates. After
 * SetFieldView, it also grows or shrinks the main camera's orthographic size until it passes the
 * target.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    public float speed;

    public GameObject hero;

    float view;

    bool doview = false;

    float correct;

    private void Start()
    {
        view = 60;
    }

    void LateUpdate()
    {
        // Lerping by deltaTime times speed closes part of the gap each frame, so the camera trails
        // 30 units above and 15 behind the hero.
        if (hero)
            transform.position = Vector3.Lerp(transform.position, hero.transform.position + new Vector3(0, 30, -15), Time.deltaTime * speed);

        if (doview)
        {
            Camera.main.orthographicSize += Time.deltaTime * correct * 7;
            // Only a correct of exactly 1 is handled as growing; any other value is clamped as
            // shrinking.
            if (correct == 1)
            {
                if (Camera.main.orthographicSize > view)
                {
                    Camera.main.orthographicSize = view;
                    doview = false;
                }
            }
            else
            {
                if (Camera.main.orthographicSize < view)
                {
                    Camera.main.orthographicSize = view;
                    doview = false;
                }
            }
        }
    }

    public void SetFieldView(Vector2 vec)
    {
        view = vec.x;

        correct = vec.y;

        doview = true;
    }
}
