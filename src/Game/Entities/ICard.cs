/*
 * Declares a single parameterless GetCard method, which Entity implements.
 */
namespace Game.Entities
{
    interface ICard
    {
        void GetCard();
    }
}
