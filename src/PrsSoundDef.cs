/*
 * Names the sound-effect cue strings by role. Several roles share one cue: OK, menu and jump all
 * use se1001, and cancel and penalty both use se1002.
 */
using UnityEngine;

public class PrsSoundDef : MonoBehaviour
{
    public const string SE_OK_BTN = "se1001";
    public const string SE_CANCEL_BTN = "se1002";
    public const string SE_MENU_BTN = "se1001";


    public const string SE_PAINT = "se1020";
    public const string SE_BATSU = "se1021";
    public const string SE_PENALTY = "se1002";
    public const string SE_MOOGLE_MOVE = "se1022";
    public const string SE_MOOGLE_JUMP = "se1001";
    public const string SE_CLEAR = "se1024";
    public const string SE_SUMMON = "se1025";
    public const string SE_SUMMON_END = "se1026";
    public const string SE_GET = "se1004";
}
