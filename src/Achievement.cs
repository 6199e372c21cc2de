/*
 * Groups properties under a name and reports the achievement as unlocked when every grouped
 * property is active; an empty group counts as unlocked.
 */
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class Achievement
{
    public string name;
    public List<AchieveProperty> props;

    public Achievement(string name, List<AchieveProperty> props)
    {
        this.name = name;
        this.props = props;
    }

    public bool isUnlocked
    {
        get
        {
            return props.Count == props.Count(p => p.isActive);
        }
    }
}
