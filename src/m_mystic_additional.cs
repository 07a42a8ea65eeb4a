using UnityEngine;
using System;

/// <summary>
/// Additional-effect record. Its numeric codes map onto the AdditionalType and AdditionalCategory
/// enums.
/// </summary>
public class m_mystic_additional
{
    /// <summary>
    /// åˆã‚¹ãƒˆãƒ¼ãƒãƒ¼
    /// </summary>
    public m_mystic_additional() {}

    /// <summary>
    /// ï½œãƒŸã‚¹ãƒ†ã‚£ç ´è¡·ID
    /// </summary>
    ///  <remarks>
    /// æœ‰åŠ¹é‡è¤‡ãªã—
    ///  </remarks>
    ///  <example>
    /// 
    ///  </example>
    public int Id { get; set; }

    /// <summary>
    /// ç ´è¡·ã‚¿ã‚¤ãƒ—å
    /// </summary>
    ///  <remarks>
    /// 
    ///  </remarks>
    ///  <example>
    /// 
    ///  </example>
    public string Name { get; set; }

    /// <summary>
    /// ã‚¿ã‚¤ãƒ—
    /// </summary>
    ///  <remarks>
    /// 
    ///  </remarks>
    ///  <example>
    /// 
    ///  </example>
    public AdditionalType Type { get; set; }

    /// <summary>
    /// ç ´è¡·ãƒ¬ãƒ™ãƒ«
    /// </summary>
    ///  <remarks>
    /// 
    ///  </remarks>
    ///  <example>
    /// 
    ///  </example>
    public int Lv { get; set; }
    
    /// <summary>
    /// ç ´è¡·ã‚«ãƒ†ã‚´ãƒªãƒ¼
    /// </summary>
    ///  <remarks>
    /// 
    ///  </remarks>
    ///  <example>
    /// 
    ///  </example>
    public int Category { get; set; }

    /// <summary>
    /// æ³¨é‡ˆ
    /// </summary>
    ///  <remarks>
    /// 
    ///  </remarks>
    ///  <example>
    /// 
    ///  </example>
    public string Info { get; set; }

    /// <summary>
    /// ãƒ­ã‚®ã‚¹ã®æ¬ å¸ã¡å€‹æ•°
    /// </summary>
    ///  <remarks>
    /// 
    ///  </remarks>
    ///  <example>
    /// 
    ///  </example>
    public int RosettaNum { get; set; }

    /// <summary>
    /// 1ã¤è¨±å®¹ã®å‰Šé™¤å¯¾è±¡
    /// </summary>
    ///  <remarks>
    /// 
    ///  </remarks>
    ///  <example>
    /// 
    ///  </example>
    public int PreAdditional { get; set; }

    /// <summary>
    /// ã‚¹ãƒ†ãƒƒãƒ—æˆé•·ï¼š1=å¯ä¸æ˜
    /// </summary>
    ///  <remarks>
    /// 
    ///  </remarks>
    ///  <example>
    /// 
    ///  </example>
    public bool Enable { get; set; }

    /// <summary>
    /// ç ´è¡·ç™ºå‹•ç‡
    /// </summary>
    ///  <remarks>
    /// 
    ///  </remarks>
    ///  <example>
    /// 
    ///  </example>
    public int Rate { get; set; }

    /// <summary>
    /// ç ´è¡·ç™ºå‹•æ¸›å›žè¨ˆç®—å€¤(è¨­å®šå€¤å½“ãŸã‚Šã®ãƒžãƒƒã‚¯ã‚¹å›žæ•°)
    /// </summary>
    ///  <remarks>
    /// 
    ///  </remarks>
    ///  <example>
    /// 
    ///  </example>
    public float Param { get; set; }

    /// <summary>
    /// ç ´è¡·ç™ºå‹•å¯èƒ½å›žæ•°(1ãƒãƒˆãƒ«å†…ã§ã®å›žæ•°)
    /// </summary>
    ///  <remarks>
    /// 
    ///  </remarks>
    ///  <example>
    /// 
    ///  </example>
    public int Turn { get; set; }

    /// <summary>
    /// ç¢ºç‡ç™ºå‹•å¯èƒ½å›žæ•°(1ãƒãƒˆãƒ«å†…ã§ã®å›žæ•°)(æŒ‡å®šãŒãªã„å ´åˆã¯ãƒžãƒƒã‚¯ã‚¹å€¤)
    /// </summary>
    ///  <remarks>
    /// ï¼¼0ã®å ´åˆã¯ç„¡åˆ¶é™
    ///  </remarks>
    ///  <example>
    /// 
    ///  </example>
    public int Limit { get; set; }

    /// <summary>
    /// APä¸Šæ˜‡å€¤â€»ã‚¹ãƒ†ãƒƒãƒ—æˆé•·
    /// </summary>
    ///  <remarks>
    /// 
    ///  </remarks>
    ///  <example>
    /// 
    ///  </example>
    public enum AdditionalCategory
    {
        /// <summary>
        /// The numeric values are fixed codes; reordering them would change stored category values.
        /// Max equals the count of real categories, 4, and is not a category itself.
        /// </summary>
        Physical = 0,       // ç‰©ç†
        Magical = 1,        // é­”æ³•
        Support = 2,        // è£œåŠ©
        Status = 3,         // ã‚¹ãƒ†ãƒ¼ã‚¿ã‚¹ã‚¢ãƒƒãƒ—
        Max,
    };

    /// <summary>
    /// ç ´è¡·ã‚¿ã‚¤ãƒ—
    /// </summary>
    ///  <remarks>
    /// 0=ãªã—
    /// æ”»æ’ƒç³»ãƒ»1åŸºç¤Žã‚¢ãƒƒãƒ—(revoltã§é­”æ³•ã‚‚)
    /// 2å±žæ€§é­”æ³•ä»˜ä¸Ž
    /// 3ãƒ–ãƒ©ãƒƒã‚¯ã‚¢ã‚¦ãƒˆ
    /// 4ãƒªãƒŸãƒƒãƒˆãƒ–ãƒ¬ã‚¤ã‚«ãƒ¼
    /// 5æˆ¦æ„é«˜æšæ™‚
    /// éº»ç—ºç³»ãƒ»6è¶…é­”é¢¨è„ˆ
    /// 7æ¸›é€Ÿé­”æ³•æ™‚
    /// 8é­”æ³•æ”»æ’ƒæ™‚
    /// 9æ°—åŠ›å¢—å¹…æ™‚
    /// 10æ¯’ã‚«ã‚¦ãƒ³ã‚¿ãƒ¼
    /// å¼±ä½“ç³»ãƒ»11ã‹ã°ã„ã‚ŠåŠ›
    /// 12é€£è…•ã®æŠ€
    /// 13é­”åˆ€ã®æ¥µæ„
    /// è£œåŠ©ç³»ãƒ»14ç ´è¡·ã‚¹ãƒ­ãƒƒãƒˆãƒ»15ä¸çºãªãƒ•ãƒ©ãƒ¡for Pã®äºº
    /// ãƒ”ã‚¯ãƒˆãƒ­ã‚¸ã‚«
    /// 16å…‰ã®ã‚»ãƒ—ã‚¨ãƒ³ãƒˆãƒªã‚ªãƒ¼
    ///  </remarks>
    ///  <example>
    /// 
    ///  </example>
    public enum AdditionalType
    {
        /// <summary>
        /// 0 is Nothing (no effect); the effect codes start at 1.
        /// </summary>
        Nothing = 0,
        StatusUp = 1,   // ã‚¹ãƒ†ãƒ¼ã‚¿ã‚¹ã‚¢ãƒƒãƒ—
        ElementAttach = 2,   // å±žæ€§é­”æ³•ä»˜ä¸Ž
        BlackOut = 3,   // ãƒ–ãƒ©ãƒƒã‚¯ã‚¢ã‚¦ãƒˆ
        LimitBreak = 4,   // ãƒªãƒŸãƒƒãƒˆãƒ–ãƒ¬ã‚¤ã‚«ãƒ¼
        BlessingOfGoddess = 5,   // æˆ¦æ„é«˜æšæ™‚
        AstralFlow = 6,   // è¶…é­”é¢¨è„ˆ
        MagicCombo = 7,   // æ¸›é€Ÿé­”æ³•æ™‚
        HighVoltage = 8,   // é­”æ³•æ”»æ’ƒæ™‚
        Manafont = 9,   // æ°—åŠ›å¢—å¹…æ™‚
        VenomBite = 10,   // æ¯’ã‚«ã‚¦ãƒ³ã‚¿ãƒ¼
        Destroyer = 11,   // ã‹ã°ã„ã‚ŠåŠ›
        RapidFire = 12,   // é€£è…•ã®æŠ€
        DeathSickle = 13,   // é­”åˆ€ã®æ¥µæ„
        AbilitySlot = 14,   // ç ´è¡·ã‚¹ãƒ­ãƒƒãƒˆ
        Matador = 15,   // ä¸çºãªãƒ•ãƒ©ãƒ¡for Pã®äºº 
        PictlogicaOfLight = 16, // å…‰ã®ã‚»ãƒ—ã‚¨ãƒ³ãƒˆãƒªã‚ªãƒ¼
    };
}
