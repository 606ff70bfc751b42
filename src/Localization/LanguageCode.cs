namespace BRIREVAN.Localization
{
    /// <summary>
    /// Language codes; the lowercased name is the folder of a language's localization files.
    /// Saved settings hold the number, so the values are fixed: N, then EN, then the others
    /// alphabetically. New codes go at the end.
    /// </summary>
    public enum LanguageCode
    {
        /// <summary>
        /// No language: where a code is optional it stands for the current language.
        /// </summary>
        N = 0,
        EN = 1,
        AF = 2,
        AR = 3,
        BA = 4,
        BE = 5,
        BG = 6,
        CA = 7,
        CS = 8,
        DA = 9,
        DE = 10,
        EL = 11,
        ES = 12,
        ET = 13,
        FA = 14,
        FI = 15,
        FR = 16,
        HE = 17,
        HU = 18,
        ID = 19,
        IS = 20,
        IT = 21,
        JA = 22,
        KO = 23,
        LA = 24,
        LT = 25,
        NL = 26,
        NO = 27,
        PL = 28,
        PT = 29,
        PT_BR = 30,
        RO = 31,
        RU = 32,
        SH = 33,
        SK = 34,
        SL = 35,
        SW = 36,
        TH = 37,
        TR = 38,
        UK = 39,
        VI = 40,
        ZH = 41
    }
}
