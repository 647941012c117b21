/*
 * Turns drag deltas into orbit input for the main camera's CameraFollow, only while a LevelCenter
 * exists and the game is InGame.
 */
using UnityEngine;

public class TouchRotateCam : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

    void OnPress(bool pressed)
    {
        
    }

    void OnDrag(Vector2 delta)
    {
        if (LevelCenter.Instance == null)
        {
            return;
        }
        if (LevelCenter.Instance.gameState != GameState.InGame)
        {
            return;
        }
        CameraFollow camControl = Camera.main.GetComponent<CameraFollow>();
        // The vertical delta is negated, so dragging upward lowers the pitch.
        camControl.ChangeXY(delta.x, -delta.y);
    }


}
