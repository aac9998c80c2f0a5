/*
 * Builds one Boss for each Bosses value when the component wakes, using the inspector's prefabs,
 * health limits and shared icon images, and stores them in a static dictionary. InstantiateBoss
 * looks up the requested boss and spawns it at this factory's spawner, so it must run after Awake
 * has filled the dictionary.
 */
using System.Collections.Generic;
using UIGame;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Entities
{
    enum Bosses
    {
        Fish,
        Muky,
        Final
    }


    sealed class BossFactory : MonoBehaviour
    {
        /// <summary>
        /// Static, so every factory instance shares the entries, and each Awake replaces all three
        /// keys with new objects.
        /// </summary>
        static Dictionary<Bosses, Boss> bossesDictionary = new Dictionary<Bosses, Boss>();

        [SerializeField] Panel bossHealthStart;
        [SerializeField] Transform spawner;

        [Space]
        [SerializeField] RawImage sprite1;
        [SerializeField] RawImage sprite2;

        [Header("Boss 1")]

        [SerializeField] GameObject fishPrefab;
        /// <summary>
        /// The slider keeps health between 1 and 7, which also bounds how many icons Spawn creates.
        /// </summary>
        [SerializeField, Range(1, 7)] byte maxFishHealth;

        [Header("Boss 2")]

        [SerializeField] GameObject mukyPrefab;
        [SerializeField, Range(1, 7)] byte maxMukyHealth;

        [Header("Boss 3")]

        [SerializeField] GameObject finalPrefab;
        [SerializeField, Range(1, 7)] byte maxFinalHealth;

        void Awake()
        {
            bossesDictionary[Bosses.Fish] = new FishBoss(maxFishHealth, spawner, bossHealthStart, sprite1, sprite2, fishPrefab);
            bossesDictionary[Bosses.Muky] = new MukyBoss(maxMukyHealth, spawner, bossHealthStart, sprite1, sprite2, mukyPrefab);
            bossesDictionary[Bosses.Final] = new FinalBoss(maxFinalHealth, spawner, bossHealthStart, sprite1, sprite2, finalPrefab);
        }

        public Boss InstantiateBoss(Bosses id)
        {
            // Awake fills every enum value, so this lookup finds a boss for each of the three ids.
            Boss boss = bossesDictionary[id];
            boss.Spawn(spawner);
            return boss;
        }
    }

    public sealed class FishBoss : Boss
    {
        /// <summary>
        /// Passes the arguments on, with the prefab moved ahead of the two images to match the Boss
        /// constructor's order.
        /// </summary>
        public FishBoss(byte maxHealth, Transform transform, Panel panel, RawImage chicken, RawImage cook, GameObject prefab) : base(maxHealth, transform, panel, prefab, chicken, cook) 
        {
        }
    }
    public sealed class MukyBoss : Boss
    {
        public MukyBoss(byte maxHealth, Transform transform, Panel panel, RawImage chicken, RawImage cook, GameObject prefab) : base(maxHealth, transform, panel, prefab, chicken, cook) 
        {
        }
    }
    public sealed class FinalBoss : Boss
    {
        public FinalBoss(byte maxHealth, Transform transform, Panel panel, RawImage chicken, RawImage cook, GameObject prefab) : base(maxHealth, transform, panel, prefab, chicken, cook) 
        {
        }
    }
}
