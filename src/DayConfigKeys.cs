/// <summary>
/// Holds the string keys for day configurations; each value is DayConfig_ followed by the same
/// number as its identifier. The constants are ordered by their text, not by their number, so keys
/// with fewer digits fall between larger ones. The numbers come in runs, with gaps between the
/// runs. As const strings they are compiled into callers, so editing a value requires rebuilding
/// every user.
/// </summary>
public static class DayConfigKeys
{
    // Day configs.
    
    public const string DayConfig_146 = "DayConfig_146";
    
    public const string DayConfig_147 = "DayConfig_147";
    
    public const string DayConfig_148 = "DayConfig_148";
    
    public const string DayConfig_149 = "DayConfig_149";
    
    public const string DayConfig_150 = "DayConfig_150";
    
    public const string DayConfig_151 = "DayConfig_151";
    
    public const string DayConfig_152 = "DayConfig_152";
    
    public const string DayConfig_153 = "DayConfig_153";
    
    public const string DayConfig_154 = "DayConfig_154";
    
    public const string DayConfig_155 = "DayConfig_155";
    
    public const string DayConfig_156 = "DayConfig_156";
    
    public const string DayConfig_157 = "DayConfig_157";
    
    public const string DayConfig_158 = "DayConfig_158";
    
    public const string DayConfig_159 = "DayConfig_159";
    
    /// <summary>
    /// The second run goes from 209 to 222, also with no gaps.
    /// </summary>
    public const string DayConfig_209 = "DayConfig_209";
    
    public const string DayConfig_210 = "DayConfig_210";
    
    public const string DayConfig_211 = "DayConfig_211";
    
    public const string DayConfig_212 = "DayConfig_212";
    
    public const string DayConfig_213 = "DayConfig_213";
    
    public const string DayConfig_214 = "DayConfig_214";
    
    public const string DayConfig_215 = "DayConfig_215";
    
    public const string DayConfig_216 = "DayConfig_216";
    
    public const string DayConfig_217 = "DayConfig_217";
    
    public const string DayConfig_218 = "DayConfig_218";
    
    public const string DayConfig_219 = "DayConfig_219";
    
    public const string DayConfig_220 = "DayConfig_220";
    
    public const string DayConfig_221 = "DayConfig_221";
    
    public const string DayConfig_222 = "DayConfig_222";
    
    /// <summary>
    /// DayConfig_28 comes after DayConfig_222 because text comparison reaches the 8 in 28 against
    /// the second 2 in 222 and ranks the 8 higher.
    /// </summary>
    public const string DayConfig_28 = "DayConfig_28";
    
    public const string DayConfig_29 = "DayConfig_29";
    
    public const string DayConfig_292 = "DayConfig_292";
    
    public const string DayConfig_293 = "DayConfig_293";
    
    public const string DayConfig_294 = "DayConfig_294";
    
    public const string DayConfig_295 = "DayConfig_295";
    
    public const string DayConfig_296 = "DayConfig_296";
    
    public const string DayConfig_297 = "DayConfig_297";
    
    public const string DayConfig_298 = "DayConfig_298";
    
    public const string DayConfig_299 = "DayConfig_299";
    
    /// <summary>
    /// DayConfig_30 sits between DayConfig_299 and DayConfig_300. Its 3 outranks the 2 of 299, and
    /// because 30 is a prefix of 300 it sorts before 300.
    /// </summary>
    public const string DayConfig_30 = "DayConfig_30";
    
    public const string DayConfig_300 = "DayConfig_300";
    
    public const string DayConfig_301 = "DayConfig_301";
    
    public const string DayConfig_302 = "DayConfig_302";
    
    public const string DayConfig_303 = "DayConfig_303";
    
    public const string DayConfig_304 = "DayConfig_304";
    
    public const string DayConfig_305 = "DayConfig_305";
    
    public const string DayConfig_306 = "DayConfig_306";
    
    public const string DayConfig_31 = "DayConfig_31";
    
    /// <summary>
    /// After 306 the numbers jump to 312, so 307 to 311 have no constant. DayConfig_31, just above,
    /// lands here by the same text ordering that placed 30.
    /// </summary>
    public const string DayConfig_312 = "DayConfig_312";
    
    public const string DayConfig_313 = "DayConfig_313";
    
    public const string DayConfig_314 = "DayConfig_314";
    
    public const string DayConfig_315 = "DayConfig_315";
    
    public const string DayConfig_316 = "DayConfig_316";
    
    public const string DayConfig_317 = "DayConfig_317";
    
    public const string DayConfig_318 = "DayConfig_318";
    
    public const string DayConfig_319 = "DayConfig_319";
    
    public const string DayConfig_32 = "DayConfig_32";
    
    public const string DayConfig_320 = "DayConfig_320";
    
    public const string DayConfig_321 = "DayConfig_321";
    
    public const string DayConfig_322 = "DayConfig_322";
    
    public const string DayConfig_323 = "DayConfig_323";
    
    public const string DayConfig_324 = "DayConfig_324";
    
    public const string DayConfig_325 = "DayConfig_325";
    
    public const string DayConfig_326 = "DayConfig_326";
    
    public const string DayConfig_327 = "DayConfig_327";
    
    public const string DayConfig_328 = "DayConfig_328";
    
    public const string DayConfig_329 = "DayConfig_329";
    
    public const string DayConfig_33 = "DayConfig_33";
    
    public const string DayConfig_330 = "DayConfig_330";
	
    public const string DayConfig_331 = "DayConfig_331";
	
    public const string DayConfig_332 = "DayConfig_332";
    
    public const string DayConfig_333 = "DayConfig_333";
    
    public const string DayConfig_334 = "DayConfig_334";
    
    public const string DayConfig_335 = "DayConfig_335";
    
    public const string DayConfig_336 = "DayConfig_336";
    
    public const string DayConfig_34 = "DayConfig_34";
    
    /// <summary>
    /// The run from 312 to 336 ends here; 337 to 339 are skipped and the next run is 340 to 345.
    /// </summary>
    public const string DayConfig_340 = "DayConfig_340";
    
    public const string DayConfig_341 = "DayConfig_341";
    
    public const string DayConfig_342 = "DayConfig_342";
    
    public const string DayConfig_343 = "DayConfig_343";
    
    public const string DayConfig_344 = "DayConfig_344";
    
    public const string DayConfig_345 = "DayConfig_345";
    
    /// <summary>
    /// The numbers 349 to 351 form a short run, with 346 to 348 absent.
    /// </summary>
    public const string DayConfig_349 = "DayConfig_349";
    
    public const string DayConfig_35 = "DayConfig_35";
    
    public const string DayConfig_350 = "DayConfig_350";
    
    public const string DayConfig_351 = "DayConfig_351";
    
    public const string DayConfig_36 = "DayConfig_36";
    
    /// <summary>
    /// Among the three-digit keys beginning with 36, only 367 and 368 exist.
    /// </summary>
    public const string DayConfig_367 = "DayConfig_367";
    
    public const string DayConfig_368 = "DayConfig_368";
    
    /// <summary>
    /// DayConfig_37 follows DayConfig_368 because both begin with 3, and the 7 then outranks the 6.
    /// </summary>
    public const string DayConfig_37 = "DayConfig_37";
    
    public const string DayConfig_38 = "DayConfig_38";
    
    public const string DayConfig_39 = "DayConfig_39";
    
    public const string DayConfig_40 = "DayConfig_40";
    
    /// <summary>
    /// Above 368 only 400, 404, 428 and 443 to 445 have constants, each placed among the two-digit
    /// keys by text order.
    /// </summary>
    public const string DayConfig_400 = "DayConfig_400";
    
    public const string DayConfig_404 = "DayConfig_404";
    
    public const string DayConfig_41 = "DayConfig_41";
    
    public const string DayConfig_42 = "DayConfig_42";
    
    public const string DayConfig_428 = "DayConfig_428";
    
    public const string DayConfig_443 = "DayConfig_443";
    
    public const string DayConfig_444 = "DayConfig_444";
    
    public const string DayConfig_445 = "DayConfig_445";
    
    /// <summary>
    /// The two-digit keys run from 28 to 42, then 55 to 58, then 74 to 81; none exist from 43 to 54
    /// or from 59 to 73.
    /// </summary>
    public const string DayConfig_55 = "DayConfig_55";
    
    public const string DayConfig_56 = "DayConfig_56";
    
    public const string DayConfig_57 = "DayConfig_57";
    
    public const string DayConfig_58 = "DayConfig_58";
    
    public const string DayConfig_74 = "DayConfig_74";
    
    public const string DayConfig_75 = "DayConfig_75";
    
    public const string DayConfig_76 = "DayConfig_76";
    
    public const string DayConfig_77 = "DayConfig_77";
	
    public const string DayConfig_78 = "DayConfig_78";
    
    public const string DayConfig_79 = "DayConfig_79";
    
    public const string DayConfig_80 = "DayConfig_80";
    
    public const string DayConfig_81 = "DayConfig_81";
}
