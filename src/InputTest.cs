/*
 * Keyboard shortcuts act on player data directly: A cycles the dress-up ID, keys 1 and 3 add
 * dress-ups, and key 2 resets the current level.
 */
using UnityEngine;

public class InputTest : MonoBehaviour
{
    private int dressUpid = 0;
    // Start is called before the first frame update

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            dressUpid++;
            // Modulo 4 keeps the ID within 0 to 3, so a press at 3 gives 0.
            dressUpid %= 4;
            PlayerData.Instance.SetDressUpID(dressUpid);
        }
        
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            PlayerData.Instance.AddDressUp(1,1);
        }
        
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            GenrateWindowManager.Instance.ResetCurLevel();
        }
        
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            PlayerData.Instance.AddDressUp(3, 1);
        }
    }
}
