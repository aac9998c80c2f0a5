/*
 * Provides the shared boss logic: the constructor keeps the prefab and both icon images, and
 * passes the second image's texture to Entity as the lost-health texture. Spawn creates the model
 * and the health icons, and OnDamage and Die both use that model, so Spawn has to run first. When
 * health reaches zero, the boss's model is moved away and the next scene loads after a delay.
 */
using System.Linq;
using System.Threading.Tasks;
using UIGame;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


namespace Game.Entities
{
    public abstract class Boss : Entity
    {
        protected GameObject bossModel;

        protected GameObject prefabBoss;

        RawImage sprite1;
        RawImage sprite2;

        public Boss(byte maxHealth, Transform transform, Panel startHealth, GameObject prefab, RawImage chicken, RawImage cook) :
            base(maxHealth, cook.texture)
        {
            prefabBoss = prefab;

            sprite1 = chicken;
            sprite2 = cook;
        }

        public override void Die()
        {
            bossModel.transform.position = new Vector3(-56, 341, 543);
            NextBoss();
        }

        public override void OnDamage()
        {
            Debug.Log(bossModel.name);
            // Forwards the hit to the BossBehaviour on the model or its children, which steps
            // through its damage textures.
            bossModel.GetComponentInChildren<BossBehaviour>().OnDamage();
        }

        //Goes to the next scene (a.k.a the next boss)
        async void NextBoss()
        {
            // The one-second wait lets the last hit finish before the scene changes, and the build
            // order decides which boss comes next.
            await Task.Delay(1000);
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }

        public override void Spawn(Transform transform)
        {
            bossModel = Object.Instantiate(prefabBoss, transform.position, transform.rotation);
            bossModel.name = "Boss pro";

            Transform panel = GameObject.Find("/Canvas/StartBossImages").transform;
            float iconSize = 50;

            // Icons go left of the panel origin at 60 units per step (50 size plus 10 gap), so for
            // maxHealth 3 they sit at x -60, -120 and -180.
            for (int i = maxHealth; i > 0; i--)
            {
                RawImage rawImage = Object.Instantiate(sprite1, Vector3.zero, Quaternion.identity);
                rawImage.transform.SetParent(panel);
                rawImage.rectTransform.localPosition = Vector3.left * i * (iconSize + 10);
                rawImage.rectTransform.localScale = Vector3.one;

                healthImages.Add(rawImage);
            }

            // Sorting by negated x puts the icon at -60 first, so index 0 is nearest the origin
            // and the far-left icons are swapped first as health drops.
            healthImages = healthImages.OrderBy(o => -o.rectTransform.localPosition.x).ToList();
        }
    }

}
