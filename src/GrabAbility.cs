/*
 * Lets the animal carry one Food object in its mouth and drop it again. The trigger collider is
 * given this class as an item checker. Its CheckItem filters nearby food by diet, by whether an
 * animal carcass is dead and of another side, and by size, then registers it as an activator and
 * subscribes to its Destroyed event. Act toggles between two states. With nothing held it takes
 * the last activator, parents it to the mouth, disables the listed abilities and swaps the button
 * sprite. With food held it drops it onto ground found by a downward raycast and undoes those
 * steps. UncheckItem reverses the registration and clears the held reference when that food leaves
 * or is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[Prefix("Перенос",
"Grab. Использует даммик 'рот', осторожно!",
PrefixAttribute.PrefixType.Show)]
public class GrabAbility : ActiveAbility, IItemChecker
{
    /// <summary>
    /// Grab is raised after the food is taken from activators and before it is moved; Release is
    /// raised after it is placed on the ground and before it is unparented.
    /// </summary>
    public System.Action<Food> Grab;
    public System.Action<Food> Release;

    [Header("Grab")]

    public PlayerTriggerCollider triggerCollider;
    /// <summary>
    /// Layers the downward drop ray can land on.
    /// </summary>
    public LayerMask releaseRaycastMask;

    [ColorBackground(ColorBackground.ColorType.ModelDependent)]
    public Transform mouth;

    public Image buttonImage;
    public Sprite grabSprite;
    public Sprite releaseSprite;

    /// <summary>
    /// Each of these gets this ability as a deactivator while food is held and loses it on release
    /// or when the held food goes away.
    /// </summary>
    public List<Ability> abilitiesToDeactivate;

    /// <summary>
    /// Null means nothing is held; Act uses it to choose between grabbing and dropping.
    /// </summary>
    public Food foodInMouth;

    Rigidbody foodRigidbody;

    public Vector3 releaseOffset = Vector3.zero;
    /// <summary>
    /// Both diet flags start true and are changed only through SetDiet.
    /// </summary>
    bool eatMeat = true;
    bool eatFruits = true;

    public override void AbilityAwake()
    {
        base.AbilityAwake();
    }

	public override void AbilityStart()
    {
        base.AbilityStart();
        triggerCollider.itemCheckers.Add(this);

        // With no mouth set in the inspector, it is looked up on the active model now and again
        // each time GetActiveModel fires.
        if (mouth == null)
        {
            var customizeModelAbility = animal.GetAbility<CustomizeModelAbility>();
            if (customizeModelAbility)
            {
                customizeModelAbility.GetActiveModel += SetMouth;
                if (customizeModelAbility.activeModel)
                {
                    SetMouth(customizeModelAbility.activeModel);
                }
            }
        }
    }

    void SetMouth(Transform root)
    {
        if (root == null)
        {
            return;
        }

        // GetComponentsInChildren includes the root itself; the first transform named "#mouth"
        // wins, and if none matches the current mouth is kept.
        var ts = root.GetComponentsInChildren<Transform>();

        for (int i = 0; i < ts.Length; i++)
        {
            if (ts[i].name.Equals("#mouth"))
            {
                mouth = ts[i];
                break;
            }
        }
    }

    public void SetDiet(bool _eatMeat, bool _eatFruits)
    {
        eatMeat = _eatMeat;
        eatFruits = _eatFruits;
    }

    public override void Act()
    {
        base.Act();

        if (foodInMouth == null)
        {
            // The most recently added activator is the one picked up.
            foodInMouth = activators.LastItem() as Food;
            DestroyManager.Cancel(foodInMouth.gameObject);

            if (Grab != null) Grab(foodInMouth);

            foreach (var a in abilitiesToDeactivate)
            {
                a.AddDeactivator(this);
            }

            if (foodInMouth.grabPosition != null)
            {
                foodInMouth.transform.Set(mouth, foodInMouth.grabPosition, false, true);
            }
            else
            {
                foodInMouth.transform.Set(mouth, false, false);
            }

            // Parenting to the mouth makes the food follow the head until it is released.
            foodInMouth.SetTrigger(true);
            foodInMouth.transform.parent = mouth;

            if (playerAbility)
            {
                buttonImage.sprite = releaseSprite;
            }

            // After 0.1 s the coroutine picks up any Food found under the mouth if foodInMouth was
            // cleared in the meantime.
            StartCoroutine(CheckFoodCoroutine());
        }
        else
        {
            if (playerAbility)
            {
                buttonImage.sprite = grabSprite;
            }

            RaycastHit hit;
            // The ray starts at the mouth plus releaseOffset and reaches 10 units straight down;
            // with no hit, the food is just unparented where it hangs.
            var ray = new Ray(mouth.position + releaseOffset, Vector3.down);
            if (Physics.Raycast(ray, out hit, 10f, releaseRaycastMask))
            {
                foodInMouth.transform.position = hit.point;
                foodInMouth.transform.eulerAngles = foodInMouth.transform.eulerAngles.Y();
            }

            if (Release != null) Release(foodInMouth);

            foodInMouth.SetTrigger(false);
            foodInMouth.transform.parent = null;

            foreach (var a in abilitiesToDeactivate)
            {
                a.RemoveDeactivator(this);
            }

            // Clearing the reference makes the next Act a grab again.
            foodInMouth = null;
        }
    }

    /// <summary>
    /// Handles Food that ends up under the mouth without a grab through Act: it disables the listed
    /// abilities, positions the food, lets EatAbility check it for the player, and registers it as
    /// an activator with a Destroyed handler.
    /// </summary>
    IEnumerator CheckFoodCoroutine()
    {
        yield return new WaitForSeconds(0.1f);

        if (foodInMouth == null)
        {
            foodInMouth = mouth.GetComponentInChildren<Food>();
            if (foodInMouth)
            {
                foreach (var a in abilitiesToDeactivate)
                {
                    a.AddDeactivator(this);
                }

                if (foodInMouth.grabPosition != null)
                {
                    foodInMouth.transform.Set(mouth, foodInMouth.grabPosition, false, false);
                }
                else
                {
                    foodInMouth.transform.Set(mouth, false, true);
                }

                if (playerAbility)
                {
                    buttonImage.sprite = releaseSprite;
                    animal.GetAbility<EatAbility>().CheckItem(foodInMouth.gameObject);
                }

                AddActivator(foodInMouth);
                foodInMouth.Destroyed += OnDestroyFood;
            }
        }
    }

    /// <summary>
    /// A destroyed food is handled the same as one leaving the trigger.
    /// </summary>
    void OnDestroyFood(Food food)
    {
        UncheckItem(food.gameObject);
    }

    /// <summary>
    /// Food.Check must return non-null. For an animal, eatMeat must be on, its Health must be
    /// missing or at 0 or less, and its side must differ. For anything else, eatFruits must be on.
    /// </summary>
    public void CheckItem(GameObject item)
    {
        var food = Food.Check(item);
        if (food != null)
        {
            var an = item.GetComponent<Animal>();
            if (an != null)
            {
                if (!eatMeat)
                {
                    return;
                }

                var health = an.GetAbility<Health>();
                if ((health != null && health.Value > 0f) || an.side == animal.side)
                {
                    return;
                }
            }
            else
            {
                if (!eatFruits)
                {
                    return;
                }
            }

            // Size limit scales with the animal's z scale: size 1 and scale z 1.5 accept food up
            // to size 1.5.
            if (food.size <= animal.size * animal.animalTransform.localScale.z)
            {
                AddActivator(food);
                food.Destroyed += OnDestroyFood;
            }
        }
    }

    public void UncheckItem(GameObject item)
    {
        var food = item.GetComponent<Food>();
        // Only when RemoveActivator reports a removal are the handler, the sprite and a matching
        // foodInMouth cleared.
        if (food != null && RemoveActivator(food))
        {
            food.Destroyed -= OnDestroyFood;

            if (playerAbility)
            {
                buttonImage.sprite = grabSprite;
            }

            if (food == foodInMouth)
            {
                foodInMouth = null;
            }
        }

        // Runs even if the item was not an activator, so any call while nothing is held re-enables
        // the listed abilities.
        if (foodInMouth == null)
        {
            foreach (var a in abilitiesToDeactivate)
            {
                a.RemoveDeactivator(this);
            }
        }
    }
}
