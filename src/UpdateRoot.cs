/*
 * Toggles the attached panel's alpha between 1 and 0.99 on every hundredth frame, using the panel
 * cached at Start.
 */
using UnityEngine;

public class UpdateRoot : MonoBehaviour
{
    void Start()
    {
        Panel = gameObject.GetComponent<UIPanel>();
    }
    void Update()
    {
        if (Time.frameCount % 100 == 0)
        {
            if (Panel.alpha == 1f)
            {
                Panel.alpha = 0.99f;
            }
            else
            {
                Panel.alpha = 1f;
            }
        }
    }
    private UIPanel Panel;
}
