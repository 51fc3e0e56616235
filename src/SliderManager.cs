/*
 * Keeps an inspector-assigned list of UI buttons for this scene, with no behaviour attached to it.
 */
using System.Collections.Generic;
using UnityEngine;
using Fungus;
using UnityEngine.UI;

public class SliderManager : MonoBehaviour
{
    public List<Button> buttons = new List<Button>();
   

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void CheckEmpty()
    {
        
    }
}
