using UnityEngine;

/// <summary>
/// The guide's finger: moves from start to end on unscaled time, over and over.
/// </summary>
public class FingerCtrl : MonoBehaviour
{
    public float duration = 1.2f;
    Vector2 start, end;
    float time;

    public void Info(Vector2 _start, Vector2 _end)
    {
        start = _start;
        end = _end;
        time = 0;
    }

    void Update()
    {
        time = (time + Time.unscaledDeltaTime) % duration;
        GetComponent<RectTransform>().anchoredPosition = Vector3.Lerp(start, end, time / duration);
    }
}
