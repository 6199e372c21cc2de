/*
 * Holds named integer properties and named achievements built from them, as a scene singleton.
 * Properties are defined first. DefineAchievement then links existing ones by name and shares the
 * same AchieveProperty objects, so later SetValue or IncrValue calls change what isUnlocked
 * reports without any recomputation. The query methods filter on isUnlocked and can skip an
 * already-reported set.
 */
using System.Collections.Generic;
using System.Linq;

public sealed class AchieveControl : SingletonMB<AchieveControl>
{
    /// <summary>
    /// Keyed by property name. Achievement instances hold references to these same objects, so
    /// changing a value here is what changes their unlocked state.
    /// </summary>
    private Dictionary<string, AchieveProperty> props;
    private Dictionary<string, Achievement> achievements;

    /// <summary>
    /// Both dictionaries are created here, so DefineProperty and DefineAchievement must not run
    /// before Awake.
    /// </summary>
    private void Awake()
    {
        props = new Dictionary<string, AchieveProperty>();
        achievements = new Dictionary<string, Achievement>();
    }

    /// <summary>
    /// Dictionary.Add throws when name is already defined. The value argument is the starting
    /// value; initialValue is only applied by AchieveProperty.Reset.
    /// </summary>
    public void DefineProperty(string name, int initialValue, AchieveCondition condition, int conditionValue, int value = 0)
    {
        props.Add(name, new AchieveProperty(name, initialValue, condition, conditionValue, value));
    }

    public void DefineAchievement(string name, List<string> relatedPropNames)
    {
        var relatedProps = new List<AchieveProperty>();
        // Names that props.Has does not find are dropped without notice. If none match, the
        // achievement has no properties and is unlocked from the start.
        foreach (var propName in relatedPropNames)
        {
            if (props.Has(propName))
            {
                relatedProps.Add(props[propName]);
            }
        }

        achievements.Add(name, new Achievement(name, relatedProps));
    }

    public int GetValue(string propName)
    {
        return props.Has(propName) ? props[propName].value : -1;
    }

    public void IncrValue(string propName, int amount)
    {
        // This goes through the condition check. Example: a Greater property at value 5 with
        // IncrValue(-2) asks for 3, which is not above 5, so the request is dropped. An unknown
        // name yields -1 + amount, which _SetValue then ignores.
        SetValue(propName, GetValue(propName) + amount, false);
    }

    public void SetValue(string propName, int value, bool ignoreConditionContraint)
    {
        _SetValue(propName, value, ignoreConditionContraint);
    }

    private void _SetValue(string propName, int value, bool ignoreConditionContraint = false)
    {
        if (!props.Has(propName))
        {
            return;
        }

        var canSetValue = true;

        // The new value is compared with the current value, not with conditionValue. Greater kinds
        // accept only increases and Less kinds only decreases. Equals, or any other condition,
        // accepts anything.
        if (!ignoreConditionContraint)
        {
            var prop = props[propName];
            switch (prop.condition)
            {
                case AchieveCondition.Greater:
                case AchieveCondition.GreaterOrEquals:
                    if (value <= prop.value)
                    {
                        canSetValue = false;
                    }
                    break;
                case AchieveCondition.Less:
                case AchieveCondition.LessOrEquals:
                    if (value >= prop.value)
                    {
                        canSetValue = false;
                    }
                    break;
            }
        }

        if (canSetValue)
        {
            props[propName].value = value;
        }
    }

    public List<Achievement> GetLockedAchievements()
    {
        return achievements.Values.Where(a => a.isUnlocked == false).ToList();
    }

    public List<Achievement> GetUnlockedAchievements()
    {
        return achievements.Values.Where(a => a.isUnlocked).ToList();
    }

    public List<Achievement> GetUnlockedAchievements(List<Achievement> latestUnlockedAchievements)
    {
        // Except uses default equality, and Achievement does not override Equals, so the list must
        // hold the same instances. The string overloads exclude by name instead.
        return achievements.Values.Except(latestUnlockedAchievements).Where(a => a.isUnlocked).ToList();
    }

    public List<Achievement> GetUnlockedAchievements(List<string> latestUnlockedAchievements)
    {
        return achievements.Values.Where(a => latestUnlockedAchievements.IndexOf(a.name) == -1).Where(a => a.isUnlocked).ToList();
    }

    public List<string> GetLockedAchievementNames()
    {
        return achievements.Values.Where(a => a.isUnlocked == false).Select(a => a.name).ToList();
    }

    public List<string> GetUnlockedAchievementNames()
    {
        return achievements.Values.Where(a => a.isUnlocked).Select(a => a.name).ToList();
    }

    public List<string> GetUnlockedAchievementNames(List<Achievement> latestUnlockedAchievements)
    {
        return achievements.Values.Except(latestUnlockedAchievements).Where(a => a.isUnlocked).Select(a => a.name).ToList();
    }

    public List<string> GetUnlockedAchievementNames(List<string> latestUnlockedAchievements)
    {
        return achievements.Values.Where(a => latestUnlockedAchievements.IndexOf(a.name) == -1).Where(a => a.isUnlocked).Select(a => a.name).ToList();
    }
}
