using UnityEngine;

namespace ixreVel
{
    /// <summary>
    /// Loads sprites and prefabs from Resources.
    /// </summary>
    public class ResManager : Singleton<ResManager>
    {
        /// <summary>
        /// Plant sprites by zero-based index: index 0 is the level-1 plant.
        /// </summary>
        public Sprite LoadPlantSprits(int index)
        {
            return Resources.Load<Sprite>("Sprites/Plant/plant" + (index + 1));
        }

        /// <summary>
        /// The vehicle sprites; the plants' sprites stand for them.
        /// </summary>
        public Sprite[] LoadCar630Sprits()
        {
            Sprite[] sprites = new Sprite[50];
            for (int i = 0; i < sprites.Length; i++)
            {
                sprites[i] = LoadPlantSprits(i);
            }
            return sprites;
        }

        public GameObject LoadEnemyCreate()
        {
            return Resources.Load<GameObject>("Prefabs/EnemyCreate");
        }
    }
}
