using UnityEngine;

public class highlighter : MonoBehaviour
{
    public SpriteRenderer Highlighter;
    public float radius = 2.5f;
    public GameObject PlayerObject;
    Color tmp;
    // Start is called before the first frame update
    void Start()
    {
        tmp = Highlighter.color;
        // tmp is a copy, so its alpha is never written back to the renderer.
        tmp.a = 0;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
