/*
 * Serializable quest condition that compares a named counter with completeValue using one of five
 * comparison types. ModifyValue updates currentValue only for a matching property name, and
 * IsComplete checks it. ForceCompleted sets a value that satisfies the comparison, and Clear
 * resets it to zero.
 */
using UnityEngine;

[System.Serializable]
public class TrackingProperty {

    public TrackingPropertyName name;
    public CompleteType completeType;
    public int completeValue;
    public bool currentValueIsTotalValue;

    /// <summary>
    /// currentValue is a property, so Unity serialization skips it and it starts at 0.
    /// </summary>
    public int currentValue { get; set; }

    public bool IsComplete()
    {
        switch (completeType)
        {
            case CompleteType.COMPLETE_IF_GREATER_OR_EQUALS:
                if (currentValue >= completeValue)
                    return true;
                break;

            case CompleteType.COMPLETE_IF_LESS_OR_EQUALS:
                if (currentValue <= completeValue)
                    return true;
                break;

            case CompleteType.COMPLETE_IF_EQUALS_TO:
                if (currentValue == completeValue)
                    return true;
                break;

            case CompleteType.COMPLETE_IF_GREATER_THAN:
                if (currentValue > completeValue)
                    return true;
                break;

            case CompleteType.COMPLETE_IF_LESS_THAN:
                if (currentValue < completeValue)
                    return true;
                break;
        }
        // An unlisted completeType falls through to false.
        return false;
    }

    public void ModifyValue(TrackingPropertyName propertyName, ModifyType type, int v)
    {
        if (name != propertyName)
            return;

        switch (type)
        {
            case ModifyType.ADD:
                currentValue += v;
                break;
            
            case ModifyType.SET:
                currentValue = v;
                break;
            
            // HIGHEST keeps the largest value seen. Starting from 0 it never drops below 0, and
            // LOWEST from 0 never rises above it: v of 5 leaves 0.
            case ModifyType.HIGHEST:
                if (currentValue < v)
                    currentValue = v;
                break;
            
            case ModifyType.LOWEST:
                if (currentValue > v)
                    currentValue = v;
                break;
        }
    }

    public void ForceCompleted()
    {
        switch (completeType)
        {
            case CompleteType.COMPLETE_IF_GREATER_OR_EQUALS:
                currentValue = completeValue;
                break;

            case CompleteType.COMPLETE_IF_LESS_OR_EQUALS:
                currentValue = completeValue;
                break;

            case CompleteType.COMPLETE_IF_EQUALS_TO:
                currentValue = completeValue;
                break;

            case CompleteType.COMPLETE_IF_GREATER_THAN:
                // Strict comparisons need one step past the target: completeValue 10 gives 11 for
                // greater-than and 9 for less-than.
                currentValue = completeValue + 1;
                break;

            case CompleteType.COMPLETE_IF_LESS_THAN:
                currentValue = completeValue - 1;
                break;
        }
    }

    public void Clear()
    {
        currentValue = 0;
    }
}
