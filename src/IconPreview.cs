using UnityEngine;

public class IconPreview : MonoBehaviour
{
    public Sprite[] icons;
    GameObject icon;
    // Start is called before the first frame update
    void Awake()
    {
            // Creates one child Image per sprite, named icon0, icon1 and so on in array order. The
            // icon field ends up holding the last one.
            for (int i = 0; i < icons.Length; i++)
            {

                icon = new GameObject("icon" + i);
                icon.transform.SetParent(this.gameObject.transform);
                // The RectTransform goes on first so the new object is a UI element before the
                // Image is added.
                icon.AddComponent<RectTransform>();
                icon.AddComponent<UnityEngine.UI.Image>();
                icon.GetComponent<UnityEngine.UI.Image>().sprite = icons[i];

            }

    }

  

    // Update is called once per frame
    void Update()
    {
        
    }
}
