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
        tmp.a = 0;
        Highlighter.color = tmp;
    }

    // Update is called once per frame
    void Update()
    {
        tmp.a = Vector2.Distance(PlayerObject.transform.position, transform.position) < radius ? 1 : 0;
        Highlighter.color = tmp;
    }
}
