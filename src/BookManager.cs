/*
 * Lets the player pick up this book: each frame it checks whether the player is within 3 units,
 * and when E is pressed it passes humanName to the InputText on the LegacyInterface-tagged object,
 * then destroys the book.
 */
using UnityEngine;

public class BookManager : MonoBehaviour
{
    // Scripts
    InputText inputText;

    // GameObjects
    GameObject player;

    // Bools
    bool canPickBook = false;

    // Strings
    public string humanName;
    private void Awake()
    {
        inputText = GameObject.FindGameObjectWithTag("LegacyInterface").GetComponent<InputText>();
        player = GameObject.FindGameObjectWithTag("Player");
    }

    void Update()
    {
        float distanceToPlayer = Vector3.Distance(transform.position, player.transform.position);

        canPickBook = distanceToPlayer <= 3f;

        if(canPickBook == true)
        {
            if(Input.GetKeyDown(KeyCode.E))
            {
                inputText.OpenBook(humanName);
                Destroy(gameObject);
            }
        }
    }
}
