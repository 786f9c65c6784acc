/*
 * Tracks a box's repair level in contador and shows the sprite at that index. Start resets the
 * level to 0 and shows sprite 0. Fix raises the level and clamps it, so sprites needs at least
 * contadorMax entries.
 */
using UnityEngine;

public class BoxController : MonoBehaviour
{

    public Sprite[] sprites = new Sprite[15];
    public int contador;
    public int contadorMax;

    int sprIndex;
    SpriteRenderer myRenderer;

    // Use this for initialization
    void Start ()
    {
        contador = 0;
        sprIndex = 0;

        myRenderer = GetComponent<SpriteRenderer>();

        myRenderer.sprite = sprites[sprIndex];
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        
	}

    void OnCollisionStay (Collision collision)
    {
       
            

 
    }
    public void Fix (int amount)
    {
        contador += amount;

        // Keeps the index inside 0..contadorMax-1. Example: with contadorMax 15 and contador 13,
        // Fix(5) gives 18, which is clamped to 14.
        contador = Mathf.Clamp(contador, 0, contadorMax - 1);

        myRenderer.sprite = sprites[contador];


    }
    public void Damage (int amount)
    {
        contador -= amount;
        myRenderer.sprite = sprites[contador / contadorMax];
    }
}
