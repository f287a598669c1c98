// Stand-in for the first-person player kit's input component. Not the kit: no player moves or
// shoots; it keeps and prints the weapon selected.
using UnityEngine;

public class InputControl : MonoBehaviour
{
    public bool crouchHold = true;
    public string selectedWeapon;

    public void selectWeapon(int slot) => select("slot " + slot);

    public void select_Sniper() => select("sniper");

    void select(string weapon)
    {
        selectedWeapon = weapon;
        Debug.Log("Weapon selected: " + weapon);
    }
}
