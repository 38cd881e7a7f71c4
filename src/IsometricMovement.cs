/*
 * Moves the player from keyboard axes through a Rigidbody2D, drives the animator, flips the sprite
 * and emits footprint particles while walking. Input is read in Update and applied as velocity in
 * FixedUpdate through the shared input field. Movement stops while the game is over, before
 * playPerm is granted and while Interaction is busy.
 */
using UnityEngine;

public class IsometricMovement : MonoBehaviour
{
    public float movementSpeed;
    public Vector2 inputMultiplier;
    Vector2 input;

    //karakter hareket ettikce ayak iziParticleSystemleri ekle
    //particlePerDistance ile oynanabilir
    public float particlePerDistance;
    public ParticleSystem walkPS;
    Animator anim;
    SpriteRenderer sr;
    GameManagerScript gManager;

    Rigidbody2D rigid;
    Interaction interactionScript;
    Interaction interact;

    Vector2 lastParticlePos;

    void Start()
    {
        rigid = GetComponent<Rigidbody2D>();
        gManager = FindObjectOfType<GameManagerScript>();
        interactionScript = GetComponent<Interaction>();
        anim = GetComponent<Animator>();
        sr = GetComponent<SpriteRenderer>();
        interact = GetComponent<Interaction>();
        lastParticlePos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        UpdateInputs();
        MoveParticle();
    }
    private void FixedUpdate()
    {
        Move();
    }

    void MoveParticle()
    {
        Vector3 particleMove = (Vector3)lastParticlePos - transform.position;
        particleMove.z = 0f;
        // Emits once the player has moved farther than particlePerDistance in x/y since the last
        // emission, e.g. 0.5 gives a burst every half unit.
        if (particleMove.magnitude > particlePerDistance)
        {
            walkPS.Play();
            lastParticlePos = transform.position;
        }
    }

    void UpdateInputs()
    {
        if (!gManager.IsGameOver && !interactionScript.isInteracting && gManager.playPerm)
        {
            // Normalizing keeps diagonal speed equal to straight speed: (1,1) becomes about
            // (0.707,0.707).
            input = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical")).normalized;

            anim.SetBool("IsHolding", interact.interactID != 0);
            anim.SetFloat("Speed", input.magnitude);
            // With no horizontal input the last facing is kept; moving right flips the sprite.
            if (input.x != 0f)
            {
                if (input.x < 0f)
                {
                    sr.flipX = false;
                }
                else
                {
                    sr.flipX = true;
                }
            }
            // Up likewise keeps its last value when there is no vertical input.
            if (input.y != 0f)
            {
                if (input.y < 0f)
                {
                    //out
                    anim.SetBool("Up", false);
                }
                else
                {
                    // in
                    anim.SetBool("Up", true);

                }
            }
        }
        else
        {
            // Zero input makes Move set the velocity to zero on the next physics step.
            input = Vector2.zero;
            anim.SetFloat("Speed", 0f);
        }
    }

    void Move()
    {
        // Each axis is scaled separately, e.g. an inputMultiplier of (1,0.5) halves vertical
        // speed.
        Vector2 movement = new Vector2(input.x * inputMultiplier.x, input.y * inputMultiplier.y);
        rigid.velocity = movement * movementSpeed;
    }

}
