/*
 * Applies the global game scale to this object's x and y scale at start and again every physics
 * step. When isAlign is set, it also pins the object to its start position multiplied by that
 * scale.
 */
using UnityEngine;

public class ScaleUIWithScreen : MonoBehaviour {
    Vector3 startTranform = default(Vector3);
    Vector3 currPos = default(Vector3);

    public bool isAlign;
    void Start () {
        float scale = MPHelper.getGameScale();
        startTranform = gameObject.transform.localScale;
        currPos = gameObject.transform.position;
        currPos.x *= MPHelper.getGameScale();
        currPos.y *= MPHelper.getGameScale();
        gameObject.transform.localScale = new Vector3(scale * gameObject.transform.localScale.x, scale * gameObject.transform.localScale.y, 1f);
        if (isAlign)
        {
            gameObject.transform.position = currPos;
        }
    }
    void FixedUpdate()
    {
        float scale = MPHelper.getGameScale();
        // Scaling the saved start scale instead of the current one keeps repeated steps from
        // compounding; z is always forced to 1.
        gameObject.transform.localScale = new Vector3(scale * startTranform.x, scale * startTranform.y, 1f);
        if (isAlign)
        {
            gameObject.transform.position = currPos;
        }
    }
}
