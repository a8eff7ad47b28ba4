/*
 * Chooses the puzzle grid size from a slider into the static n and m, which keep their values
 * between scenes, and shows it as "n x m"; both start at 2.
 */
using UnityEngine;
using UnityEngine.UI;
public class C_LevelHard :MonoBehaviour
{
    public static int m = 2;
    public static int n = 2;
    public Slider mainSlider;
    public Text text;
    
    public void Start()
    {
        // With type "HexCombined" the slider and its label are hidden, so the sizes stay as last
        // set.
        if (C_ChoiseImage.type== "HexCombined")
        {
            mainSlider.gameObject.SetActive(false);
            text.gameObject.SetActive(false);
        }
    }
    public void SubmitSliderSetting()
    {      
        // The float value is truncated, so 3.7 gives case 3 and "3 x 5"; values outside 0 to 5
        // leave the old size.
        switch ((int)mainSlider.value) 
        {

            case 0:
                n = 2;
                m = 2;
                
                break;
            case 1:
                n = 3;
                m = 3;
                
                break;
            case 2:
                n = 4;
                m = 4;
                
                break;
            case 3:
                n = 3;
                m = 5;
               
                break;
            case 4:
                n = 4;
                m = 6;
               
                break;
            case 5:
                 n = 3;
                 m = 7;
               
                 break;
        };
        text.text = n + " x "+m;
        
    }
   
		








}
