using UnityEngine;
using UnityEngine.UI;

public class SteamLight : MonoBehaviour
{
    private Image m;
    float timer;
    // Start is called before the first frame update
    void Start()
    {
        m = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;
        // timer only decreases, so the texture scrolls steadily along x while y stays at -0.28.
        m.material.SetTextureOffset("_MainTex",new Vector2(timer,-0.28f));
    }
}
