/*
 * Runs the duel. Start creates the player with three health, gets the chosen boss from the
 * factory, records the flash's rest position and scale, places the pistol on the player side and
 * hooks up the button. Each click plays one round: the player may hit the boss, then the pistol
 * moves across and the boss may hit the player. The button stays hidden until the round ends.
 */
using Game.Entities;
using System.Threading.Tasks;
using UIGame;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public sealed class Setup : MonoBehaviour
    {
        [SerializeField] BossFactory bossFactory;
        [SerializeField] Bosses bossType;
        [SerializeField] Transform spawner;

        [Space]
        [SerializeField] RawImage sprite1;
        [SerializeField] RawImage sprite2;

        [Space]
        [SerializeField] Transform playerPistol;
        [SerializeField] Transform bossPistol;
        [SerializeField] GameObject pistol;

        [Space]
        [SerializeField] Button button;

        [Space]
        [SerializeField] Transform flashP;
        [SerializeField] Transform flashB;
        [SerializeField] GameObject flash;
        [SerializeField] AudioSource flashAudio;
        const int WAIT_FLASH = 500;
        Vector3 flashSpawn;
        Vector3 flashScale;

        Boss boss;
        Player player;

        GameObject modelPistol;

        void Start()
        {
            player = new Player(3, spawner, sprite1, sprite2);
            // Relies on the factory's Awake having filled its dictionary, which Unity runs before
            // any Start in the loaded scene.
            boss = bossFactory.InstantiateBoss(bossType);

            flashSpawn = flash.transform.position;
            flashScale = flash.transform.localScale;

            modelPistol = Instantiate(pistol, playerPistol.position, playerPistol.rotation);

            button.onClick.AddListener(OnClicked);
        }

        async void OnClicked()
        {
            // Hiding the button stops a second click from starting an overlapping round while this
            // one awaits.
            button.gameObject.SetActive(false);

            //Player shots first
            if (Random.Range(0, 11) < 5)
            {
                //Move the flash to next shot and play sound
                flash.transform.position = flashP.transform.position;
                // The player hits 5 times in 11, since the integer Range returns 0 through 10.
                flash.transform.rotation = flashP.transform.rotation;
                // Resets the scale, because a boss shot leaves the flash at 0.6 of its size.
                flash.transform.localScale = flashScale;
                flashAudio.Play();

                // A boss at 0 health triggers Die and the scene change, so the round ends there.
                boss.Health -= 1;

                await Task.Delay(WAIT_FLASH);
                // Moving the flash back to its rest position hides it until the next shot.
                flash.transform.position = flashSpawn;
                // Returning here leaves the button hidden while the boss's delayed scene load
                // runs.
                if (boss.Health == 0) return;
            }

            //Moves the model towards the boss
            modelPistol.transform.position = bossPistol.transform.position;
            modelPistol.transform.rotation = bossPistol.transform.rotation;
            await Task.Delay(2000);

            //Boss shots
            if (Random.Range(0, 11) < (bossType == Bosses.Fish ? 2 : 5))
            {
                //Move the flash to next shot and play sound
                flash.transform.position = flashB.transform.position;
                // The boss hits 2 times in 11 against the fish and 5 in 11 against the others.
                flash.transform.rotation = flashB.transform.rotation;
                flash.transform.localScale = flashScale * 0.6f;
                flashAudio.Play();

                //Reduces one life of the player
                player.Health -= 1;

                await Task.Delay(WAIT_FLASH);
                flash.transform.position = flashSpawn;
            }

            //Moves back to the player
            modelPistol.transform.position = playerPistol.transform.position;
            modelPistol.transform.rotation = playerPistol.transform.rotation;
            // The round ends here whether or not either side hit.
            button.gameObject.SetActive(true);
        }
    }
}
