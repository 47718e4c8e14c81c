using UnityEngine;
using UnityEngine.UI;

public static partial class MapScene
{
    // The match-three field: six slots with chips, a Branch over one, pools of fly particles, a swap listener.
    static partial void BuildField(GameObject root, GameObject prefabs)
    {
        // The pools' manager wakes before the field's assistant, which makes the pools.
        var pools = Child(root, "PoolManager").AddComponent<PoolManager>();
        pools.Pools.Add(FlyPool<FlyToChipParticle>(prefabs));
        pools.Pools.Add(FlyPool<FlyParticleBase>(prefabs));
        var session = Child(root, "SessionAssistant").AddComponent<SessionAssistant>();
        session.FieldCamera = Child(root, "FieldCamera").AddComponent<Camera>();
        Child(root, "FieldAssistant").AddComponent<FieldAssistant>();

        var chip = Child(prefabs, "Chip");
        chip.AddComponent<Renderer>();
        chip.AddComponent<Animator>();
        chip.AddComponent<FieldObjectAnimation>();
        chip.AddComponent<SpriteSortOrderChanger>();
        var logic = chip.AddComponent<AChipBase>();
        logic.chip = chip.AddComponent<Chip>();
        logic.chip.logic = logic;
        // Each chip grows the FlyToChip pool up to the size of the field.
        chip.AddComponent<PoolObjectCreator>().PoolObj = pools.Pools[0].Prefab;

        var field = Child(root, "Field");
        for (int x = 0; x < 3; x++)
        {
            for (int y = 0; y < 2; y++)
            {
                var slot = Child(field, "Slot" + x + y);
                slot.transform.localPosition = new Vector3(x - 1, y - 0.5f);
                slot.AddComponent<Slot>().slotGravity = slot.AddComponent<SlotGravity>();
                Object.Instantiate(chip, slot.transform).name = "Chip" + x + y;
            }
        }
        Child(field.transform.Find("Slot10").gameObject, "Branch").AddComponent<Branch>().CanItContainChip = true;

        // The moves label: counts the steps, and is a UI target for flights.
        var steps = Child(root, "Steps");
        steps.AddComponent<RectTransform>().localPosition = new Vector3(540, 1760);
        var label = steps.AddComponent<Text>();
        int count = 0;
        Child(root, "SwapListener").AddComponent<SwapListener>().EveryStepEvent.AddListener(() => label.text = "steps " + ++count);
    }

    static PoolManager.PoolPart FlyPool<T>(GameObject prefabs) where T : FlyParticleBase
    {
        var particle = Child(prefabs, typeof(T).Name);
        particle.AddComponent<ParticleSystem>();
        particle.AddComponent<Renderer>();
        return new PoolManager.PoolPart { Prefab = particle.AddComponent<T>(), ObjectCount = 2, AutoCreateTag = PoolManager.PoolType.Game, Tag = "Fly" };
    }
}
