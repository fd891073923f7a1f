/*
 * Holds the most recently started HintText as a static instance and writes hint strings into the
 * Text component on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintText : MonoBehaviour {

    public static HintText mInstance;

    public static HintText Instance
    {
        get
        {
            return mInstance;
        }
    }

    private Text label;

    // Use this for initialization
    void Start()
    {
        mInstance = this;
        label = GetComponent<Text>();
    }

    public void SetHint (string text)
    {
        label.text = text;
    }

}
