/*
 * Represents the player side. The constructor moves the main camera to the spawn transform and
 * lays out health icons on the player panel. Dying hides the canvas, tilts the camera over about
 * two seconds and then loads the lose scene, and damage adds nothing beyond the icon update. Also
 * declares the card types Entity switches on.
 */
using System.Linq;
using System.Threading.Tasks;
using UIGame;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Game.Entities
{
    public sealed class Player : Entity
    {
        RawImage sprite1, sprite2;

        public Player(byte maxHealth, Transform transform, RawImage chicken, RawImage cook) : base(maxHealth, cook.texture) 
        {
            // Spawn only moves the camera, so it can run before the image fields are set.
            Spawn(transform);

            sprite1 = chicken;
            sprite2 = cook;

            Transform panel = GameObject.Find("/Canvas/StartPlayerImages").transform;
            float iconSize = 50;

            for (int i = maxHealth; i > 0; i--)
            {
                RawImage rawImage = Object.Instantiate(sprite1, Vector3.zero, Quaternion.identity);
                rawImage.transform.SetParent(panel);
                // Icons go right of the panel origin, 60 units apart, so for 3 health they sit at
                // x 60, 120 and 180.
                rawImage.rectTransform.localPosition = Vector3.right * i * (iconSize + 10);
                rawImage.rectTransform.localScale = Vector3.one;

                healthImages.Add(rawImage);
            }

            // Ascending x makes index 0 the innermost icon, so the outermost icon is swapped first
            // when health drops.
            healthImages = healthImages.OrderBy(o => o.rectTransform.localPosition.x).ToList();
        }

        public override void Die()
        {
            DieAnimation();
        }

        public override void OnDamage()
        {
        }

        async void DieAnimation()
        {
            GameObject.Find("/Canvas").SetActive(false);

            Camera cam = Camera.main;
            Quaternion lookRotation = cam.transform.rotation;
            // Multiplying on the right turns the camera 90 degrees about its own left axis.
            Quaternion newRotation = lookRotation * Quaternion.AngleAxis(90, Vector3.left);

            float t = 0;
            while(t < 1)
            {
                cam.transform.rotation = Quaternion.Slerp(lookRotation, newRotation, Mathf.Pow(t, 3));
                // Adding half of each frame's time ends the loop after about two seconds, and
                // cubing t makes the turn start slowly and speed up.
                t += Time.deltaTime * 0.5f;
                await Task.Yield();
            }

            // Sets the exact target, because the last loop step stops short of t reaching 1.
            cam.transform.rotation = newRotation;

            SceneManager.LoadScene(5); //lose scene
        }

        public override void Spawn(Transform transform)
        {
            Camera cam = Camera.main;
            cam.transform.position = transform.position;
            cam.transform.rotation = transform.rotation;
        }
    }
}

namespace Cards
{
    enum CardType
    {
        Spit,
        ShootWater,
        DoubleShoot,
        BreakWeapon,
        GetShoot,
        Distract,
    }

    class Card
    {
        public CardType type;

    }
}
