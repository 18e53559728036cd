/*
 * At start, sets this object's material colour alpha to 0.1, keeping the existing RGB.
 */
using UnityEngine;
public class Transparency : MonoBehaviour
{
    float alpha = 0.1f;
    public GameObject current;
    
    void Start()
    {
      current = this.gameObject;
      setColorTransparency(current, alpha);
    }

    void Update()
    {
    }

    public void setColorTransparency(GameObject target, float transparency)
    {
        // Reading .material gives this renderer its own material copy, leaving shared materials
        // untouched.
        Material mt = target.GetComponent<Renderer>().material;
        mt.SetColor("_Color", new Color(mt.color.r, mt.color.g, mt.color.b, transparency));
    }
}
