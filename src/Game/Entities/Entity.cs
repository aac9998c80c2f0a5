/*
 * Holds health bounded by the maximum, plus a list of icon images that subclasses fill. Assigning
 * Health clamps the value and swaps every icon at or past the new health to the lost-health
 * texture. It then calls Die at zero or OnDamage otherwise, and subclasses implement both. The
 * card members sit alongside health.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Cards;

namespace Game.Entities
{
    public abstract class Entity : ICard
    {
        protected readonly byte maxHealth;
        protected short health;
        Texture cooked;

        public abstract void Die();
        public abstract void Spawn(Transform transform);
        public abstract void OnDamage();

        public short Health
        {
            get => health;
            set
            {
                // Clamping keeps health in 0..maxHealth, so subtracting past zero lands on zero
                // and still triggers Die.
                health = (short)Mathf.Clamp(value, 0, maxHealth);

                for (int i = healthImages.Count - 1; i >= 0; i--)
                {
                    // Example: with three icons and health set to 1, indices 1 and 2 get the
                    // lost-health texture while index 0 keeps its image.
                    if (i >= health)
                    {
                        healthImages[i].texture = cooked;
                    }
                }

                if (health == 0) Die();
                else OnDamage();
            }
        }

        protected List<RawImage> healthImages = new List<RawImage>();
        List<CardType> cards = new List<CardType>();
        CardType currentCard;

        protected Entity(byte maxHealth, Texture cooked)
        {
            this.maxHealth = maxHealth;
            health = maxHealth;
            this.cooked = cooked;
        }

        public void GetCard()
        {
        }

        public void DoCard(Entity toAffect)
        {
            switch (currentCard)
            {
                case CardType.Spit:
                    break;
                case CardType.ShootWater:
                    break;
                case CardType.DoubleShoot:
                    break;
                case CardType.BreakWeapon:
                    break;
                case CardType.GetShoot:
                    break;
                case CardType.Distract:
                    break;
            }
        }

        CardType GetRandomCard() => cards[Random.Range(0, cards.Count)];
    }
}
