using UnityEngine;


public class CameraController2D : MonoBehaviour {
    public Transform  player;       // Reference to the player's transform.

    public Vector2 maxXAndY;
    public Vector2 minXAndY;

    public float xMargin = 1f;      // Distance in the x axis the player can move before the camera follows.
    public float yMargin = 1f;      // Distance in the y axis the player can move before the camera follows.

    public float xSmooth = 8f;      // How smoothly the camera catches up with it's target movement in the x axis.
    public float ySmooth = 8f;      // How smoothly the camera catches up with it's target movement in the y axis.

    void Awake() {
    }

    bool CheckXMargin() {
        // Returns true if the distance between the camera and the player in the x axis is greater than the x margin.
        return Mathf.Abs(transform.position.x - player.position.x) > xMargin;
    }

    bool CheckYMargin() {
        // Returns true if the distance between the camera and the player in the y axis is greater than the y margin.
        return Mathf.Abs(transform.position.y - player.position.y) > yMargin;
    }

    void FixedUpdate() {
        TrackPlayer();
    }

    /// <summary>
    /// The camera follows on an axis only once the player is past that margin. It then eases by a
    /// fraction of the gap each step: 8 * 0.02 moves 16% of it.
    /// </summary>
    void TrackPlayer() {
        float targetX = transform.position.x;
        float targetY = transform.position.y;

        if (CheckXMargin())
            targetX = Mathf.Lerp(transform.position.x, player.position.x, xSmooth * Time.deltaTime);

        if (CheckYMargin())
            targetY = Mathf.Lerp(transform.position.y, player.position.y, ySmooth * Time.deltaTime);

        // Clamping after the lerp keeps the camera within minXAndY..maxXAndY even when the player
        // goes beyond them.
        targetX = Mathf.Clamp(targetX, minXAndY.x, maxXAndY.x);
        targetY = Mathf.Clamp(targetY, minXAndY.y, maxXAndY.y);

        // z is kept so the camera depth never changes.
        Vector3 cameraPosition = new Vector3(
            targetX,
            targetY,
            transform.position.z
        );

        transform.position = cameraPosition;
    }
}
