/*
 * Ties a spawned player's id to its Health and material, and removes it from the pool when it
 * dies. While registered, every Player receives every EntityDeathEvent. OnEvent therefore compares
 * the dead entity's id with its own, and only the matching player asks PlayerPool to destroy it.
 */
using Core;
using Core.Events;
using Core.Shooting;
using pEventBus;
using UnityEngine;

[RequireComponent(typeof(Health))]
[RequireComponent(typeof(Spellbook))]
[SelectionBase]
public class Player : MonoBehaviour, IEventReceiver<EntityDeathEvent>
{
    public int id;

    [SerializeField]
    private MeshRenderer meshRenderer;

    public Health Health { get; private set; }

    private void Awake()
    {
        Health = GetComponent<Health>();
    }

    private void Start()
    {
        EventBus.Register(this);
    }

    private void OnDestroy()
    {
        EventBus.UnRegister(this);
    }

    public void SetAppearance(Material material)
    {
        meshRenderer.sharedMaterial = material;
    }

    public void OnEvent(EntityDeathEvent e)
    {
        var id = e.entity.GetComponent<Player>().id;
        if (id != this.id)
        {
            return;
        }

        PlayerPool.Instance.DestroyPlayer(id);
    }
}
