/*
 * Calls GameManager.Win once, when the player enters this trigger while all four crystal UI
 * objects are active.
 */
using UnityEngine;

public class Victory : MonoBehaviour
{
    public GameObject gameManager;
    public GameObject crystalUI;
    public GameObject crystalUI2;
    public GameObject crystalUI3;
    public GameObject crystalUI4;
    private bool hasWon = false;

    void OnTriggerEnter2D (Collider2D other)
    {
        if (crystalUI.activeSelf && crystalUI2.activeSelf && crystalUI3.activeSelf && crystalUI4.activeSelf
            && other.CompareTag("Player") && hasWon == false)
        {
            // hasWon is set before Win is called, so later entries cannot call Win again.
            hasWon = true;
            gameManager.GetComponent<GameManager>().Win();
            
        }       
    }
}
