/*
 * Holds the label that DailyNews fills with one news string and measures for spacing.
 */
using UnityEngine;

public class DailyNewsTemplate : MonoBehaviour
{
    public AutoScaleLabel newsText;
}
