using UnityEngine;

namespace Core.Events
{
    public struct EntityDeathEvent
    {
        public Component entity;
    }
}
