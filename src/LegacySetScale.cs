using UnityEngine;

//Since setting scale in custom image causes vertices shift issue.
[RequireComponent( typeof(RectTransform))]
public class LegacySetScale : MonoBehaviour {

    public float scale;

    void Start ()
    {
        SetScale();
    }

    void SetScale()
    {

        // Applied once at Start; later changes to scale do nothing.
        transform.localScale = new Vector3(scale,scale,scale);
    }
    
}
