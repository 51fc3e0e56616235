using UnityEngine;
using UnityEngine.UI;

public class CharacterSelectController : MonoBehaviour
{
    public GameObject charPanel;    // Assign to panel where users have image of characters and continue button.
    public GameObject statsPanel;   // Assign to panel where users will have stats of character.
    public GameObject[] imageDisplay;   // Assign to the image of each character in each panels.
    public Text[] status;   // It shows the strength, speed and balance values of character.
    public GameObject[] rangerForm;     // Assign the competed ranger form of each character in the order from first to last form.
    public GameObject[] checkpoints;
    public GameObject mainCam;

    private Button selectedButton;    // It is initialize in charclick event and is used to check which character is selected.

    public int part1, part2, part3; // it is used to check if the user has required resourse to build the ranger.

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // function is called when user click on the character icon below the character panel.
    public void charClick(Button btn){  
        // Raider leaves the status texts as they are, so it shows whatever the last character
        // wrote.
        if (btn.gameObject.name == "Raider") {
            status[0].gameObject.SetActive(true);     
            status[1].gameObject.SetActive(true);
            status[2].gameObject.SetActive(true);
            imageDisplay[0].SetActive(true);    
            imageDisplay[1].SetActive(false);
            imageDisplay[2].SetActive(false);
        }
        // imageDisplay order is Raider, Bird, Raptor, and status order is speed, balance,
        // strength. Each branch shows one image and hides the other two.
        if (btn.gameObject.name == "Bird") {
            status[0].text = "Speed: 50";
            status[1].text = "Balance: 100";
            status[2].text = "Strength: 50";
            status[0].gameObject.SetActive(true);
            status[1].gameObject.SetActive(true);
            status[2].gameObject.SetActive(true);
            imageDisplay[0].SetActive(false);
            imageDisplay[1].SetActive(true);
            imageDisplay[2].SetActive(false);
        }
        if (btn.gameObject.name == "Raptor") {
            status[0].text = "Speed: 100";
            status[1].text = "Balance: 50";
            status[2].text = "Strength: 50";
            status[0].gameObject.SetActive(true);
            status[1].gameObject.SetActive(true);
            status[2].gameObject.SetActive(true);
            imageDisplay[0].SetActive(false);
            imageDisplay[1].SetActive(false);
            imageDisplay[2].SetActive(true);
        }
        // charSelected reads this button, so charClick must run first; otherwise selectedButton is
        // null there.
        selectedButton = btn;
    }

    // function that implements the selection of character and check if the user have the resources to build the character.
    public void charSelected() {
        // A component's name is its GameObject's name, so these comparisons use the same names as
        // charClick.
        string name = selectedButton.name;

       // system checks if user have enough resources to build raider.
        if (name == "Raider" && part1 >= 5 && part2 >= 2 && part3 >= 1) {
            GameObject newRanger = Instantiate(rangerForm[0], checkpoints[0].transform.position, transform.rotation);
            selectedButton.interactable = false;
            mainCam.GetComponent<CameraFollow>().player = newRanger;
        }
        if (name == "Bird") {
            // Bird uses rangerForm[1] and Raptor rangerForm[2], both spawned at the first
            // checkpoint. Disabling the button stops the same character being spawned twice, and
            // mainCam must carry CameraFollow.
            GameObject newRanger = Instantiate(rangerForm[1], checkpoints[0].transform.position, transform.rotation);
            selectedButton.interactable = false; 
            mainCam.GetComponent<CameraFollow>().player = newRanger;
        }
        if (name == "Raptor"){
            GameObject newRanger = Instantiate(rangerForm[2], checkpoints[0].transform.position, transform.rotation);
            selectedButton.interactable = false;
            mainCam.GetComponent<CameraFollow>().player = newRanger;
        }

        //once the character is selected the canvas needs to be deactivate.
        charPanel.SetActive(false);     
        // Both panels close whichever name was chosen, even when no ranger was spawned.
        statsPanel.SetActive(false);
    } 




}
