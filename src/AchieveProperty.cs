/*
 * Stores one tracked integer with the comparison and threshold that decide whether it counts as
 * met. isActive evaluates value against conditionValue on every read, and Reset returns value to
 * initialValue.
 */
using System;

[Serializable]
public class AchieveProperty
{
    public string name;
    public int initialValue;
    public AchieveCondition condition;
    public int conditionValue;
    public int value;

    public AchieveProperty(string name, int initialValue, AchieveCondition condition, int conditionValue, int value)
    {
        this.name = name;
        this.initialValue = initialValue;
        this.condition = condition;
        this.conditionValue = conditionValue;
        this.value = value;
    }

    public AchieveProperty(string name, int initialValue, AchieveCondition condition, int conditionValue)
    {
        this.name = name;
        this.initialValue = initialValue;
        this.condition = condition;
        this.conditionValue = conditionValue;
        // value starts at 0 here, not at initialValue.
        this.value = 0;
    }

    public bool isActive
    {
        get
        {
            // Example: GreaterOrEquals with conditionValue 10 is active at value 10, while Greater
            // needs 11. An unmatched condition is never active.
            switch (condition)
            {
                case AchieveCondition.Greater:
                    return value > conditionValue;
                case AchieveCondition.GreaterOrEquals:
                    return value >= conditionValue;
                case AchieveCondition.Less:
                    return value < conditionValue;
                case AchieveCondition.LessOrEquals:
                    return value <= conditionValue;
                case AchieveCondition.Equals:
                    return value == conditionValue;
                default:
                    return false;
            }
        }
    }

    public void Reset()
    {
        value = initialValue;
    }
}
