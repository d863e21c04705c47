using Core.Shooting;
using UnityEngine;

namespace Core
{
    public class AssetManager : Singleton<AssetManager>
    {
        [SerializeField]
        private EffectsGroup bulletEffect;
        /// <summary>
        /// Sound prefabs; a cast plays one of them.
        /// </summary>
        public GameObject[] spellcastSound;

        public EffectsGroup GetBulletEffect()
        {
            return bulletEffect;
        }
    }
}
