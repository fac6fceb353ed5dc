/*
 * Switches an animal between configured ages by scaling its transform, deactivating the abilities
 * each age lists by type name, and setting one stats multiplier. Grow steps the selected age
 * cyclically, applies it through Set, reports mission progress for the player's own ability and
 * raises Grew. Set reads currentAge as the previously applied age, so it must be assigned only
 * after that comparison.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AgeAbility : CustomizeAbillity
{
    public List<Age> ages;
    public Age currentAge;
    public Action<AgeAbility> Grew;

    public override void AbilityAwake()
    {
        base.AbilityAwake();
        // totalObjects bounds the index Grow cycles through, so it follows the ages list.
        totalObjects = ages.Count;
    }

    protected override void Set()
    {
        Age age = ages[selected];
        animal.transform.localScale = Vector3.one * age.scale;

        List<Ability> abilitiesToRemove = new List<Ability>();
        foreach (string abilityType in age.abilitiesTypesToDeactivate)
        {
            System.Type t = System.Type.GetType(abilityType);
            Ability ability = animal.GetAbility(t);
            if (ability != null)
            {
                abilitiesToRemove.Add(ability);
            }
        }

        // Abilities listed by both the old and new age stay deactivated; only the rest of the old
        // list is released, e.g. old {A, B} and new {B} releases A alone.
        if (currentAge != null)
        {
            List<Ability> prevAbilities = new List<Ability>();
            foreach (string abilityType in currentAge.abilitiesTypesToDeactivate)
            {
                System.Type t = System.Type.GetType(abilityType);
                Ability ability = animal.GetAbility(t);
                if (ability != null)
                {
                    prevAbilities.Add(ability);
                }
            }

            foreach (Ability ability in abilitiesToRemove)
            {
                prevAbilities.Remove(ability);
            }

            foreach (Ability ability in prevAbilities)
            {
                ability.RemoveDeactivator(this);
            }
        }


        foreach (Ability ability in abilitiesToRemove)
        {
            ability.AddDeactivator(this);
        }

        ApplyStatsMultiplier(age.statsMultiplier);


        // Assigned only after the previous age's list was read above.
        currentAge = age;
        GetAbility<CustomizeMaterialAbility>().SetCustom();

        if (CameraRigAgeScaler.Instance)
        {
            CameraRigAgeScaler.Instance.SetScale();
        }
    }

    public void Grow()
    {
        // Wraps around: with three ages, selected 2 becomes 3 and resets to 0.
        selected = selected + 1;
        if (selected >= totalObjects)
        {
            selected = 0;
        }
        Set();

        if (Mission.Instance != null)
        {
            if (playerAbility)
            {
                // Progress counts only when this ability belongs to the player.
                if(Player.Instance.abilities.Contains(this))
                    Mission.Progress(TaskType.GrowUp, 1);
            }
        }

        if (Grew != null)
        {
            Grew(this);
        }
    }

    /// <summary>
    /// One multiplier drives attack damage, every MoveAbility's speed and maximum health; absent
    /// abilities are skipped.
    /// </summary>
    protected void ApplyStatsMultiplier(float multiplier)
    {
        AttackAbility attackAbility = GetAbility<AttackAbility>();
        if (attackAbility != null)
        {
            attackAbility.damageMultiplier = multiplier;
        }

        List<MoveAbility> moveAbilities = GetAbilities<MoveAbility>();
        foreach (MoveAbility move in moveAbilities)
        {
            move.speedMultiplyer = multiplier;
        }

        Health healthAbility = GetAbility<Health>();
        if (healthAbility != null)
        {
            healthAbility.maxValueMultiplier = multiplier;
        }
    }
}
