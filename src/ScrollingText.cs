using UnityEngine;
using TMPro;

public class ScrollingText : MonoBehaviour
{
    private TextMeshProUGUI text;

    [SerializeField]
    private float duration = 2.0f;

    [SerializeField]
    private float scrollSpeed = 30.0f;

    // Update is called once per frame
    void Update()
    {
        // Moves up at scrollSpeed units per second, so with the defaults it rises about 60 units
        // over its 2-second life.
        this.transform.Translate(Vector3.up * scrollSpeed * Time.deltaTime);
    }

    // set the text and destroy the object after the duration
    public void SetText(string message)
    {
        // The text reference is fetched here rather than in Awake, so SetText has to be called
        // before the text is used.
        text = this.GetComponent<TextMeshProUGUI>();
        text.text = message;

        Destroy(this.gameObject, duration);
    }
}
