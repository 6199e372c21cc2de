/*
 * Sets the camera's normalized viewport from the first ViewportConfig rule whose width and height
 * match the screen size in pixels. Portrait and Landscape rules need an exact match, while rules
 * with any other orientation also match the swapped size. A rule either gives the viewport rect
 * directly or gives a pixel area that is converted into fractions of the screen.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraViewport : MonoBehaviour {

    void Awake()
    {
        var rules = SingletonSO<ViewportConfig>.instance.rules;

        foreach(var rule in rules)
        {
            bool find = false;
            float currentWidth = 0.0f;
            float currentHeight = 0.0f;

            if(rule.orientation == ViewportOrientation.Portrait || rule.orientation == ViewportOrientation.Landscape)
            {
                if(Screen.width == rule.width && Screen.height == rule.height)
                {
                    find = true;
                    currentWidth = rule.width;
                    currentHeight = rule.height;
                }
            }
            else
            {
                if(Screen.width == rule.width && Screen.height == rule.height)
                {
                    find = true;
                    currentWidth = rule.width;
                    currentHeight = rule.height;
                }
                else if(Screen.width == rule.height && Screen.height == rule.width)
                {
                    find = true;
                    currentWidth = rule.height;
                    currentHeight = rule.width;
                }
            }                        

            if(find)
            {
                var areaRect = new Rect(0f, 0f, 1f, 1f);
                
                if(rule.isScale)
                {
                    areaRect.x = rule.offset.x;
                    areaRect.y = rule.offset.y;
                    areaRect.width = rule.offset.width;
                    areaRect.height = rule.offset.height;
                }
                else
                {
                    // Offsets are pixels from the left and the top, and the viewport's y runs up
                    // from the bottom, so the y term uses the space below the area. At 1080x1920
                    // with offset (60, 0, 960, 1800): width 960/1080≈0.889 and
                    // x=0.111×60/120≈0.056; height 0.9375 and y=0.0625×(120−0)/120=0.0625, flush
                    // with the top.
                    if(rule.offset.x > 0 || rule.offset.width < currentWidth)
                    {
                        var xWidth = currentWidth - rule.offset.width;
                        areaRect.width = rule.offset.width / currentWidth;                        
                        areaRect.x = (1f - areaRect.width) * (rule.offset.x / xWidth); 
                    }
                    
                    if(rule.offset.y > 0 || rule.offset.height < currentHeight)
                    {
                        var yHeight = currentHeight - rule.offset.height;
                        areaRect.height = rule.offset.height / currentHeight;
                        areaRect.y = (1f - areaRect.height) * ((yHeight - rule.offset.y) / yHeight);                        
                    }                    
                }

                GetComponent<Camera>().rect = areaRect;
                // The first matching rule wins and later rules are skipped; with no match the
                // camera rect stays unchanged.
                break;
            }
        }
    }
}
