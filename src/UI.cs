using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows both players' health on sliders, ends the round when one reaches zero and reloads the
/// scene after a countdown.
/// </summary>
public class UI : MonoBehaviour {

    ///////////////////////MUST SET IN INSPECTOR////////////////////
    public GameObject player1;
    public GameObject player2;
    public Slider p1HealthSlider;
    public Slider p2HealthSlider;
    ////////////////////////////////////////////////////////////////
    //health vars
    private float p1Health;
    private float p2Health;
    private PlayerDamage p1Damage;
    private PlayerDamage p2Damage;
    public Transform p1Win;
    public Transform p2Win;
    private bool gameOver;
    /// <summary>
    /// Counted in frames, not seconds, so the pause before restarting depends on frame rate; 600
    /// frames is 10 seconds at 60 fps.
    /// </summary>
    private int countDown = 600;
	// Use this for initialization
	void Start () {
        //instantiate components
        p1Damage = player1.GetComponent<PlayerDamage>();
        p2Damage = player2.GetComponent<PlayerDamage>();

        //get player health
        p1Health = p1Damage.getHealth();
        p2Health = p2Damage.getHealth();

        //set slider max health
        p1HealthSlider.maxValue = p1Damage.MaxHealth;
        p2HealthSlider.maxValue = p2Damage.MaxHealth;

        //set health UI to clip exact
        p1HealthSlider.value = p1Health;
        p2HealthSlider.value = p2Health;
	}
	
	// Update is called once per frame
	void Update () {
        //check if players are alive
        if (!gameOver)
        {
            //update healths
            p1Health = p1Damage.getHealth();
            p2Health = p2Damage.getHealth();

            //update HUD
            p1HealthSlider.value = p1Health;
            p2HealthSlider.value = p2Health;
            // Player 1 is checked first, so if both reach zero on the same frame player 2 is
            // announced as the winner.
            if (p1Health <= 0)
            {
                // Moves the fill bar away so an empty slider shows no leftover sliver.
                p1HealthSlider.fillRect.position = new Vector3(100,100,100);
                Player1Die();
            }
            else if (p2Health <= 0)
            {
                p2HealthSlider.fillRect.position = new Vector3(100, 100, 100);
                Player2Die();
            }
        }
        else
        {
            countDown--;
            // Counts down only while gameOver is set, so reset runs once per round; the reload
            // creates a fresh UI with the counter back at 600.
            if (countDown == 0) reset();
        }
	}

    public void setP1Health(float health)
    {
        //update health info
        p1Health = health;

        //update hud to show current health
        p1HealthSlider.value = health;
    }

    public void setP2Health(float health)
    {
        //update health info
        p2Health = health;

        //update hud to show current health
        p2HealthSlider.value = health;
    }

    public void gameover()
    {
        gameOver = true;
    }

    public void Player1Die()
    {
        Instantiate(p2Win, new Vector3(transform.position.x, transform.position.y, 0), transform.rotation);
        gameOver = true;
        // Detaches stuck objects before the player is deactivated so they are not left hidden with
        // it.
        player1.GetComponent<StickyObject>().DetachAll();
        player1.SetActive(false);
        gameover();
    }

    public void Player2Die()
    {
        Instantiate(p1Win, new Vector3(transform.position.x, transform.position.y, 0), transform.rotation);
        gameOver = true;
        player2.GetComponent<StickyObject>().DetachAll();
        player2.SetActive(false);
        gameover();
    }

    public void reset()
    {
        // Reloading the current scene restores every object, including both players, to its
        // starting state.
        Application.LoadLevel(Application.loadedLevel);
    }
}
