/*
 * Resolves level definitions and answers per-level questions about them. LoadLevelData gives
 * priority to a temp_level.data JSON file in the persistent data path and otherwise loads a Level
 * asset from Resources. PrepareLevelData keeps one Level in the static LoadedLevel, keyed by
 * number and bonus flag, so that repeated getters reuse it. SaveLevelDataJSON writes that cached
 * level back to the file, so a getter must run first. InitializeStarsForScore scans every level
 * once to build the star thresholds and BoosterUnlockLevel, and getBoostersPerLevel depends on
 * that table already being filled.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using SimpleJSON;

//Esta clase se encarga de vigilar el estado del juego
public class LevelData
{
    /// <summary>
    /// Sets the upper bound of the scan in InitializeStarsForScore. Levels above it get no stored
    /// thresholds, so GetScoreForStars falls back to Stars * 1000 for them.
    /// </summary>
    public static int MaxLevel = 141;       //El maximo numero niveles en el juego
    public static int MaxBonusLevel = 10;   //El numero maximo de niveles bonus 
    /// <summary>
    /// Starts at -1 so that the first PrepareLevelData call for any level from 1 upward misses the
    /// cache and loads the level.
    /// </summary>
    private static int LoadedLevelNum = -1; //El indice del nivel actual que se carga
    public const int MODE_MOVES = 0;        //Modo movimientos
    public const int MODE_NORMAL = MODE_MOVES; //Modo normal (movimientos)
    public const int MODE_TIME = 1;         //Modo Tiempo
    public const int MODE_ESCAPE = 2;       //Modo Escape
    public const int MODE_BLOCK = 3;        //Modo Bloqueo
    public const int MODE_ENDLES = 4;       //Modo Enedless
    public const int MODE_FALL = 5;         //Modo Caida
    public const int MODE_BLOCK_COLOR = 6;  //Modo Bloqueo por color
    public const int MODE_COLLECTOR_BALLOONS = 7;  //Modo recoleccion de globos
    public const int MODE_COLLECTOR_BOMB = 8; //Modo recoleccion bombas
    public const int MODE_COLLECTOR_COMBINATIONS = 9;//Modo recoleccion Combinaciones
 
    public const int LEVEL_UNLOCKED = 4;

           //Estados 
    public const int LEVEL_MAP_TUTORIAL_SHOWN = 4;
    public const int LEVEL_FAILED_ONCE = 5;
    public const int LEVEL_DIALOG_SHOWN = 6;
    public const int LEVEL_TUTORIAL_SHOWN = 7;

    /// <summary>
    /// Answers by loading and parsing the whole file rather than only checking that it exists.
    /// Through LoadLevelData, a present file is therefore read twice per call.
    /// </summary>
    public static bool TempLevelPresent() //Vigilar si hay un nivel que no ha sido guardado (los niveles creados por el editor de niveles)
    {
        return LoadLevelDataJSON() != null;
    }


    /// <summary>
    /// Every key is optional. A missing key leaves its field at the default, which is 0, false or a
    /// null array. The booster flags and tutorialTxt are never read here, so a level loaded from
    /// this file keeps them false or null.
    /// </summary>
    public static Level LoadLevelDataJSON()//Cargar niveles crados por el Editor directamente desde el archivo JSON
    {
        //Ruta del nivel temporal en el dispositivo
        string path = (Application.persistentDataPath + "/temp_level.data");
        // Si el path no existe, se termina la carga del JSON level
        if (!File.Exists(path)) 
        {
            return null;
        }

        Level loadedLevel = new Level();
        //Leeer el json
        string jsonString = File.ReadAllText(path);
        // SimpleJSON turns the text into a node tree. Each check below tests whether a key exists
        // before reading it as an int, a bool or an array.
        JSONNode parsedLevel = JSON.Parse(jsonString);

        //Cargar los datos del nivel
        if (parsedLevel["maxRow"] != null) 
        {
            //Numero de filas
            loadedLevel.maxRow = parsedLevel["maxRow"].AsInt;
        }
        if (parsedLevel["maxCol"] != null) 
        {
            //Numero de columnas
            loadedLevel.maxCol = parsedLevel["maxCol"].AsInt; 
        }
        if (parsedLevel["color"] != null)
        {
            //El color de el background
            loadedLevel.color = parsedLevel["color"].AsInt;
        }
        if (parsedLevel["world"] != null)
        {
            // The array is sized from the JSON array's Count, so the stored grid can have any
            // length, whatever maxRow and maxCol hold.
            loadedLevel.world = new int[parsedLevel["world"].Count];
            for (int i = 0; i < parsedLevel["world"].Count; i++) 
            {
                //Guardar la matriz de niveles(cuales espacios tienen fondo y cuales son huecos)
                loadedLevel.world[i] = parsedLevel["world"][i].AsInt;
            }
        }

        // Read only when present. Levels without blocks keep a null block array, and
        // SaveLevelDataJSON guards against that.
        if (parsedLevel["block"] != null)
        {
            //Si el juego es de bloqueos guardar el tamaño del area a bloquear
            loadedLevel.block = new int[parsedLevel["block"].Count];
            for (int i = 0; i < parsedLevel["block"].Count; i++)
            {
                loadedLevel.block[i] = parsedLevel["block"][i].AsInt;
            }
        }

        if (parsedLevel["vir"] != null)
        {
            loadedLevel.vir = new int[parsedLevel["vir"].Count];
            for (int i = 0; i < parsedLevel["vir"].Count; i++)
            {
                loadedLevel.vir[i] = parsedLevel["vir"][i].AsInt;
            }
        }
        
        //Activar el sistema de alarmas
        if (parsedLevel["checkBallon"] != null)
        {
          loadedLevel.checkBallon = parsedLevel["checkBallon"].AsBool ;
        }

        //Cargar la informacion de los globos
        if (parsedLevel["balloons"] != null)
        {
            // The presence of "balloons" alone decides all three arrays. balloonsBonus and
            // balloonsExtra take the same length and are read at the same index, so the file must
            // hold them in step with balloons.
            loadedLevel.balloons = new int[parsedLevel["balloons"].Count];
            loadedLevel.balloonsBonus = new int[parsedLevel["balloons"].Count];//globos especiales
            loadedLevel.balloonsExtra = new int[parsedLevel["balloons"].Count];
            for (int i = 0; i < parsedLevel["balloons"].Count; i++)
            {
                //Guardar los colores de los globos
                loadedLevel.balloons[i] = parsedLevel["balloons"][i].AsInt;
                loadedLevel.balloonsBonus[i] = parsedLevel["balloonsBonus"][i].AsInt;
                loadedLevel.balloonsExtra[i] = parsedLevel["balloonsExtra"][i].AsInt;
            }
        }

        if (parsedLevel["tutorialBalloon"] != null)
        {
            loadedLevel.tutorialBalloon = new int[parsedLevel["tutorialBalloon"].Count];
            for (int i = 0; i < parsedLevel["tutorialBalloon"].Count; i++)
            {
                loadedLevel.tutorialBalloon[i] = parsedLevel["tutorialBalloon"][i].AsInt;
            }
        }

        if (parsedLevel["tutorialHandPosition"] != null)
        {
            loadedLevel.tutorialHandPosition = new int[parsedLevel["tutorialHandPosition"].Count];
            for (int i = 0; i < parsedLevel["tutorialHandPosition"].Count; i++)
            {
                loadedLevel.tutorialHandPosition[i] = parsedLevel["tutorialHandPosition"][i].AsInt;
            }
        }

        if (parsedLevel["tutorialHandAnimation"] != null)
        {
            loadedLevel.tutorialHandAnimation = new int[parsedLevel["tutorialHandAnimation"].Count];
            for (int i = 0; i < parsedLevel["tutorialHandAnimation"].Count; i++)
            {
                loadedLevel.tutorialHandAnimation[i] = parsedLevel["tutorialHandAnimation"][i].AsInt;
            }
        }

        if (parsedLevel["tutorialBoosterPosition"] != null)
        {
            loadedLevel.tutorialBoosterPosition = new int[parsedLevel["tutorialBoosterPosition"].Count];
            for (int i = 0; i < parsedLevel["tutorialBoosterPosition"].Count; i++)
            {
                loadedLevel.tutorialBoosterPosition[i] = parsedLevel["tutorialBoosterPosition"][i].AsInt;
            }
        }

        if (parsedLevel["tutorialBoosterAnimation"] != null)
        {
            loadedLevel.tutorialBoosterAnimation = new int[parsedLevel["tutorialBoosterAnimation"].Count];
            for (int i = 0; i < parsedLevel["tutorialBoosterAnimation"].Count; i++)
            {
                loadedLevel.tutorialBoosterAnimation[i] = parsedLevel["tutorialBoosterAnimation"][i].AsInt;
            }
        }


        //Cargar puntuaciones para estrellas
        if (parsedLevel["minScore"] != null)
        {
            loadedLevel.minScore = parsedLevel["minScore"].AsInt;
        }
        if (parsedLevel["midScore"] != null)
        {
            loadedLevel.midScore = parsedLevel["midScore"].AsInt;
        }
        if (parsedLevel["maxScore"] != null)
        {
            loadedLevel.maxScore = parsedLevel["maxScore"].AsInt;
        }


        //Tutoriales
        if (parsedLevel["tutorial"] != null)
        {
            loadedLevel.tutorial = parsedLevel["tutorial"].AsBool;
        }
        if (parsedLevel["tutorialMode"] != null)
        {
            loadedLevel.tutorialMode = parsedLevel["tutorialMode"].AsBool;
        }
        if (parsedLevel["tutorialBooster"] != null)
        {
            loadedLevel.tutorialBooster = parsedLevel["tutorialBooster"].AsBool;
        }


        //Requisitos del nivel
        if (parsedLevel["moveMode"] != null)
        {
            loadedLevel.moveMode = parsedLevel["moveMode"].AsBool;
        }
        if (parsedLevel["timeMode"] != null)
        {
            loadedLevel.timeMode = parsedLevel["timeMode"].AsBool;
        }
        if (parsedLevel["blocksMode"] != null)
        {
            loadedLevel.blocksMode = parsedLevel["blocksMode"].AsBool;
        }
        if (parsedLevel["blocksCount"] != null)
        {
            loadedLevel.blocksCount = parsedLevel["blocksCount"].AsInt;
        }
        if (parsedLevel["time"] != null)
        {
            loadedLevel.time = parsedLevel["time"].AsInt;
        }
        if (parsedLevel["move"] != null)
        {
            loadedLevel.move = parsedLevel["move"].AsInt;
        }
        if (parsedLevel["defineBalloons"] != null)
        {
            loadedLevel.defineBalloons = parsedLevel["defineBalloons"].AsBool;
        }
        if (parsedLevel["escapeMode"] != null)
        {
            loadedLevel.escapeMode = parsedLevel["escapeMode"].AsBool;
        }
        if (parsedLevel["fallMode"] != null)
        {
            loadedLevel.fallMode = parsedLevel["fallMode"].AsBool;
        }
        if (parsedLevel["escOrFallCount"] != null)
        {
            loadedLevel.escOrFallCount = parsedLevel["escOrFallCount"].AsInt;
        }
        if (parsedLevel["defineFallObj"] != null)
        {
            loadedLevel.defineFallObj = parsedLevel["defineFallObj"].AsBool;
        }
        if (parsedLevel["croissant"] != null)
        {
            loadedLevel.croissant = parsedLevel["croissant"].AsInt;
        }
        if (parsedLevel["sandwich"] != null)
        {
            loadedLevel.sandwich = parsedLevel["sandwich"].AsInt;
        }
        if (parsedLevel["wrap"] != null)
        {
            loadedLevel.wrap = parsedLevel["wrap"].AsBool;
        }

        // A Level is returned whenever the file exists, even if it has no keys at all. That is why
        // TempLevelPresent is true for any existing file.
        return loadedLevel;
    }

    /// <summary>
    /// Serialises the static LoadedLevel, which is the last level PrepareLevelData cached, so a
    /// getter such as GetMode must have run first. The keys mirror the ones LoadLevelDataJSON
    /// reads, and the booster flags are again left out.
    /// </summary>
    public static void SaveLevelDataJSON()//Guardar los cambios de el json
    {
        //La ruta del nivel temporal
        string path = (Application.persistentDataPath + "/temp_level.data");
        // Built in memory and written in a single step at the end, so nothing reaches the file
        // until every field has been set.
        JSONClass level = new JSONClass();
        //lo que se guardara

        level["maxRow"].AsInt = LoadedLevel.maxRow;
        level["maxCol"].AsInt = LoadedLevel.maxCol;

        level["color"].AsInt = LoadedLevel.color;

        //BackgroundL
        for (int i = 0; i < LoadedLevel.world.Length; i++)
        {
            // Only block and vir are null-checked below. world, balloons, balloonsBonus,
            // balloonsExtra and the five tutorial arrays must be non-null before this method is
            // called.
            level["world"][i].AsInt = LoadedLevel.world[i];
        }

        //BlockoutL
        if (LoadedLevel.block != null)
        {
            for (int i = 0; i < LoadedLevel.block.Length; i++)
            {
                level["block"][i].AsInt = LoadedLevel.block[i];
            }
        }

        //virtualPosition
        if (LoadedLevel.vir != null)
        {
            for (int i = 0; i < LoadedLevel.vir.Length; i++)
            {
                level["vir"][i].AsInt = LoadedLevel.vir[i];
            }
        }

        //Globos
        for (int i = 0; i < LoadedLevel.balloons.Length; i++)
        {
            level["balloons"][i].AsInt = LoadedLevel.balloons[i];
            // Indexed with the balloons loop counter, so balloonsBonus and balloonsExtra must each
            // be at least as long as balloons.
            level["balloonsBonus"][i].AsInt = LoadedLevel.balloonsBonus[i];
            level["balloonsExtra"][i].AsInt = LoadedLevel.balloonsExtra[i];
        }

        for (int i = 0; i < LoadedLevel.tutorialBalloon.Length; i++)
        {
            level["tutorialBalloon"][i].AsInt = LoadedLevel.tutorialBalloon[i];
        }

        for (int i = 0; i < LoadedLevel.tutorialHandPosition.Length; i++)
        {
            level["tutorialHandPosition"][i].AsInt = LoadedLevel.tutorialHandPosition[i];
        }

        for (int i = 0; i < LoadedLevel.tutorialHandAnimation.Length; i++)
        {
            level["tutorialHandAnimation"][i].AsInt = LoadedLevel.tutorialHandAnimation[i];
        }

        for (int i = 0; i < LoadedLevel.tutorialBoosterPosition.Length; i++)
        {
            level["tutorialBoosterPosition"][i].AsInt = LoadedLevel.tutorialBoosterPosition[i];
        }

        for (int i = 0; i < LoadedLevel.tutorialBoosterAnimation.Length; i++)
        {
            level["tutorialBoosterAnimation"][i].AsInt = LoadedLevel.tutorialBoosterAnimation[i];
        }


        //Guardar puntuaciones 
        level["minScore"].AsInt = LoadedLevel.minScore;
        level["midScore"].AsInt = LoadedLevel.midScore;
        level["maxScore"].AsInt = LoadedLevel.maxScore;


        //Alarmas
        level["checkBallon"].AsBool = LoadedLevel.checkBallon;


        //Tutoriales
        level["tutorial"].AsBool = LoadedLevel.tutorial;
        level["tutorialMode"].AsBool = LoadedLevel.tutorialMode;
        level["tutorialBooster"].AsBool = LoadedLevel.tutorialBooster;

        //Modos
        level["moveMode"].AsBool = LoadedLevel.moveMode;
        level["timeMode"].AsBool = LoadedLevel.timeMode;
        level["blocksMode"].AsBool = LoadedLevel.blocksMode;
        level["defineBalloons"].AsBool = LoadedLevel.defineBalloons;
        level["blocksCount"].AsInt = LoadedLevel.blocksCount;
        level["time"].AsInt = LoadedLevel.time;
        level["move"].AsInt = LoadedLevel.move;
        level["escapeMode"].AsBool = LoadedLevel.escapeMode;
        level["fallMode"].AsBool = LoadedLevel.fallMode;
        level["escOrFallCount"].AsInt = LoadedLevel.escOrFallCount;
        level["defineFallObj"].AsBool = LoadedLevel.defineFallObj;
        level["croissant"].AsInt = LoadedLevel.croissant;
        level["sandwich"].AsInt = LoadedLevel.sandwich;
        level["wrap"].AsBool = LoadedLevel.wrap;

        // Replaces any earlier file. From then on LoadLevelData returns this level for every level
        // number and bonus flag until the file is removed.
        File.WriteAllText(path, level.ToString());
    }

    /// <summary>
    /// Holds the single cached level that the getters read. It can be null when the asset is
    /// missing, and a null result is cached like any other.
    /// </summary>
    private static Level LoadedLevel;           //El nivel que se cargo
    private static bool LoadedLevelIsBonus;     //Nivel Bonus

    /// <summary>
    /// The temp file overrides every request, bonus levels included. While it exists,
    /// InitializeStarsForScore would record its thresholds for all level numbers it scans.
    /// </summary>
    public static Level LoadLevelData(int LevelNum, bool IsBonusLevel = false)//cargar nivel
    {
        if (TempLevelPresent()) 
        {
            //cargar nivel guardado (editor de niveles)
            return LoadLevelDataJSON();
        }

        //Cargar Niveles bonus
        if (IsBonusLevel)
        {
            // For example, bonus level 3 loads "Stages/Bonus/bonusLevel3". The "as Level" cast
            // yields null when the asset is missing or has another type.
            return Resources.Load("Stages/Bonus/bonusLevel" + LevelNum + "", typeof(Level)) as Level;
        }

        //Cargar niveles
        return Resources.Load("Stages/Stage" + getStageId(LevelNum) + "/level" + LevelNum + "", typeof(Level)) as Level;
    }

    /// <summary>
    /// Maps levels to stage folders in blocks of 20. Level 45 fails the first two tests (45 is not
    /// below 21 or 41) and matches 41–60, giving "_03" and the path "Stages/Stage_03/level45".
    /// Level 20 gives "_01" and level 21 gives "_02".
    /// </summary>
    private static string getStageId(int level)
    {
        // This first test has no lower bound, so level 0 or a negative number also lands in "_01".
        if (level < (1 * 20) + 1) { return ("_01"); }
        else if (level >= (1 * 20) + 1 && level < (2 * 20) + 1) { return ("_02"); }
        else if (level >= (2 * 20) + 1 && level < (3 * 20) + 1) { return ("_03"); }
        else if (level >= (3 * 20) + 1 && level < (4 * 20) + 1) { return ("_04"); }
        else if (level >= (4 * 20) + 1 && level < (5 * 20) + 1) { return ("_05"); }
        else if (level >= (5 * 20) + 1 && level < (6 * 20) + 1) { return ("_06"); }
        else if (level >= (6 * 20) + 1 && level < (7 * 20) + 1) { return ("_07"); }
        else if (level >= (7 * 20) + 1 && level < (8 * 20) + 1) { return ("_08"); }
        else if (level >= (8 * 20) + 1 && level < (9 * 20) + 1) { return ("_09"); }
        else if (level >= (9 * 20) + 1 && level < (10 * 20) + 1) { return ("_10"); }
        else if (level >= (10 * 20) + 1 && level < (11 * 20) + 1) { return ("_11"); }
        else if (level >= (11 * 20) + 1 && level < (12 * 20) + 1) { return ("_12"); }
        else if (level >= (12 * 20) + 1 && level < (13 * 20) + 1) { return ("_13"); }
        else if (level >= (13 * 20) + 1 && level < (14 * 20) + 1) { return ("_14"); }
        else if (level >= (14 * 20) + 1 && level < (15 * 20) + 1) { return ("_15"); }
        else if (level >= (15 * 20) + 1 && level < (16 * 20) + 1) { return ("_16"); }
        else if (level >= (16 * 20) + 1 && level < (17 * 20) + 1) { return ("_17"); }
        else if (level >= (17 * 20) + 1 && level < (18 * 20) + 1) { return ("_18"); }
        else if (level >= (18 * 20) + 1 && level < (19 * 20) + 1) { return ("_19"); }
        else if (level >= (19 * 20) + 1 && level < (20 * 20) + 1) { return ("_20"); }

        // Reached only above level 400. The path then becomes "Stages/Stage/levelN".
        return "";
    }

    /// <summary>
    /// Reloads only when the number or the bonus flag changes. Regular level 3 and bonus level 3
    /// are therefore separate cache entries.
    /// </summary>
    private static void PrepareLevelData(int LevelNum, bool IsBonusLevel)
    {
        // A cache hit returns at once, even when the cached level is null, so a missing level is
        // not looked up again until another level is requested.
        if (LoadedLevelNum == LevelNum && LoadedLevelIsBonus == IsBonusLevel)
        {
            return;
        }

        // The number and flag are stored even when the load returns null, which is what makes a
        // missing level count as cached.
        LoadedLevel = LoadLevelData(LevelNum, IsBonusLevel);
        LoadedLevelNum = LevelNum;
        LoadedLevelIsBonus = IsBonusLevel;
    }

    /// <summary>
    /// Keyed by level number, with bonus levels stored at number + 10000 so both kinds share one
    /// dictionary per star.
    /// </summary>
    private static Dictionary<int, int> StarsForScoreStar1;
    private static Dictionary<int, int> StarsForScoreStar2;
    private static Dictionary<int, int> StarsForScoreStar3;

    /// <summary>
    /// Maps a booster id, taken from tutorialBoosterPosition[0], to the first level whose booster
    /// tutorial uses that id.
    /// </summary>
    private static Dictionary<int, int> BoosterUnlockLevel;

    public static bool StarsForScoreInitialised
    {
        // Only Star1 is tested, since InitializeStarsForScore creates all four dictionaries
        // together before filling any of them.
        get { return StarsForScoreStar1 != null; }
    }
    /// <summary>
    /// Runs once and loads every regular level and every bonus level through LoadLevelData.
    /// GetScoreForStars calls it lazily.
    /// </summary>
    public static void InitializeStarsForScore()//Guardar los datos de los niveles
    {
        if (StarsForScoreInitialised)
        {
            return;
        }

        StarsForScoreStar1 = new Dictionary<int, int>();
        StarsForScoreStar2 = new Dictionary<int, int>();
        StarsForScoreStar3 = new Dictionary<int, int>();
        BoosterUnlockLevel = new Dictionary<int, int>();

        // This local shadows the static LoadedLevel, so the scan leaves PrepareLevelData's cache
        // and its key untouched.
        Level LoadedLevel;
        for (int i = 1; i <= MaxLevel; i++)
        {
            LoadedLevel = LoadLevelData(i);
            if (LoadedLevel == null)
            {
                continue;
            }

            StarsForScoreStar1[i] = LoadedLevel.minScore;
            StarsForScoreStar2[i] = LoadedLevel.midScore;
            StarsForScoreStar3[i] = LoadedLevel.maxScore;

            // The levels are scanned in ascending order, so the lowest level wins for each booster
            // id. ContainsValue keeps any one level from unlocking two ids. When tutorialBooster
            // is true, tutorialBoosterPosition needs at least one element.
            if (LoadedLevel.tutorialBooster && !BoosterUnlockLevel.ContainsKey(LoadedLevel.tutorialBoosterPosition[0]) && !BoosterUnlockLevel.ContainsValue(i))
            {
                BoosterUnlockLevel[LoadedLevel.tutorialBoosterPosition[0]] = i;
            }
        }

        for (int i = 1; i <= MaxBonusLevel; i++)
        {
            LoadedLevel = LoadLevelData(i, true);
            if (LoadedLevel == null)
            {
                continue;
            }

            // With the offset, bonus level 3 is stored under key 10003 and cannot collide with
            // regular level 3.
            StarsForScoreStar1[i + 10000] = LoadedLevel.minScore;
            StarsForScoreStar2[i + 10000] = LoadedLevel.midScore;
            StarsForScoreStar3[i + 10000] = LoadedLevel.maxScore;
        }

    }

    /// <summary>
    /// Tests the highest tier first. With thresholds of 1000, 2000 and 3000, a score of 2500 fails
    /// 3000, passes 2000 and returns 2. A score below 1000 returns 0.
    /// </summary>
    public static int GetLevelStars(int Level, int Score, bool IsBonusLevel = false)
    {
        if (Score >= GetScoreForStars(Level, 3, IsBonusLevel))
        {
            return 3;
        }
        else if (Score >= GetScoreForStars(Level, 2, IsBonusLevel))
        {
            return 2;
        }
        else if (Score >= GetScoreForStars(Level, 1, IsBonusLevel))
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Returns the minimum score for 1, 2 or 3 stars. When a level has no entry, or Stars is any
    /// other value, it returns Stars * 1000; for example, 2 stars on a missing level gives 2000.
    /// </summary>
    public static int GetScoreForStars(int Level, int Stars, bool IsBonusLevel = false)
    {
        InitializeStarsForScore();

        // Applies the same +10000 offset used when the bonus thresholds were stored.
        Level += IsBonusLevel ? 10000 : 0;

        if (Stars == 1 && StarsForScoreStar1.ContainsKey(Level))
        {
            return StarsForScoreStar1[Level];
        }
        else if (Stars == 2 && StarsForScoreStar2.ContainsKey(Level))
        {
            return StarsForScoreStar2[Level];
        }
        else if (Stars == 3 && StarsForScoreStar3.ContainsKey(Level))
        {
            return StarsForScoreStar3[Level];
        }

        return Stars * 1000;
    }

    public static int GetMoves(int Level, bool IsBonusLevel)
    {
        PrepareLevelData(Level, IsBonusLevel);

        if (LoadedLevel == null)
        {
            Debug.LogWarning("LevelData.GetMoves(" + Level + ") : Level undefined");
            // Falls back to 15 moves with a warning when the level cannot be loaded.
            return 15;
        }

        return LoadedLevel.move;
    }

    public static int GetTime(int Level, bool IsBonusLevel)
    {
        PrepareLevelData(Level, IsBonusLevel);

        if (LoadedLevel == null)
        {
            Debug.LogWarning("LevelData.GetTime(" + Level + ") : Level undefined");
            // Falls back to 60 when the level cannot be loaded.
            return 60;
        }

        return LoadedLevel.time;
    }

    public static int GetBlocks(int Level, bool IsBonusLevel)
    {
        PrepareLevelData(Level, IsBonusLevel);

        if (LoadedLevel == null)
        {
            Debug.LogWarning("LevelData.GetBlock(" + Level + ") : Level undefined");
            return 0;
        }

        // blocksCount counts only in blocks mode. Any other level reports 0 blocks, whatever count
        // it stores.
        return LoadedLevel.blocksMode ? LoadedLevel.blocksCount : 0;
    }

    public static int GetEscOrFallObj(int Level, bool IsBonusLevel = false)
    {
        PrepareLevelData(Level, IsBonusLevel);

        if (LoadedLevel == null)
        {
            Debug.LogWarning("LevelData.GetEscOrFallObj(" + Level + ") : Level undefined");
            return 0;
        }

        // Escape mode and fall mode share escOrFallCount, so both return the same field. A level
        // in neither mode gives 0.
        if (LoadedLevel.escapeMode)
        {
            return LoadedLevel.escOrFallCount;
        }

        if (LoadedLevel.fallMode)
        {
            return LoadedLevel.escOrFallCount;
        }


        return 0;
    }

    public static int getAllFallItems(int Level, bool IsBonusLevel = false)
    {
        PrepareLevelData(Level, IsBonusLevel);

        if (LoadedLevel == null)
        {
            Debug.LogWarning("LevelData.getAllFallItems(" + Level + ") : Level undefined");
            return 0;
        }
        
        // The two counts are summed, so a level with 2 croissants and 3 sandwiches reports 5.
        return LoadedLevel.croissant + LoadedLevel.sandwich;
    }

    public static int getFallCroissant(int Level, bool IsBonusLevel)
    {
        PrepareLevelData(Level, IsBonusLevel);

        if (LoadedLevel == null)
        {
            Debug.LogWarning("LevelData.getFallCroissant(" + Level + ") : Level undefined");
            return 0;
        }

        return LoadedLevel.croissant;
    }

    public static int getFallSandwich(int Level, bool IsBonusLevel)
    {
        PrepareLevelData(Level, IsBonusLevel);

        if (LoadedLevel == null)
        {
            Debug.LogWarning("LevelData.getFallSandwich(" + Level + ") : Level undefined");
            return 0;
        }

        return LoadedLevel.sandwich;
    }

    /// <summary>
    /// When several flags are set, the first match wins in this order: block, escape, fall, moves,
    /// time. A level with both moveMode and timeMode set reports MODE_MOVES. An unloadable level
    /// also reports MODE_MOVES.
    /// </summary>
    public static int GetMode(int Level, bool IsBonusLevel = false)
    {
        PrepareLevelData(Level, IsBonusLevel);

        if (LoadedLevel == null)
        {
            Debug.LogWarning("LevelData.GetMode(" + Level + ") : Level undefined");
            return MODE_MOVES;
        }

        if (LoadedLevel.blocksMode)
        {
            return MODE_BLOCK;
        }

        if (LoadedLevel.escapeMode)
        {
            return MODE_ESCAPE;
        }

        if (LoadedLevel.fallMode)
        {
            return MODE_FALL;
        }

        if (LoadedLevel.moveMode)
        {
            return MODE_MOVES;
        }

        if (LoadedLevel.timeMode)
        {
            return MODE_TIME;
        }

        return MODE_MOVES;
    }

    /// <summary>
    /// Get boosters
    /// </summary>
    /// <returns>The boosters.</returns>
    /// <param name="Level">Level.</param>
    /// <param name="MaxLevel">Max level.</param>
    public static int[] GetBoosters(int Level, int MaxLevel)
    {
        // Passes straight through to getBoostersPerLevel. Inside both methods MaxLevel is the
        // parameter, not the static field.
        return getBoostersPerLevel(Level, MaxLevel);
    }

    /// <summary>
    /// Always reads the regular level, never a bonus one. It returns three booster ids, with -1
    /// marking an empty slot.
    /// </summary>
    public static int[] getBoostersPerLevel(int Level, int MaxLevel)
    {
        PrepareLevelData(Level, false);

        if (LoadedLevel == null)
        {
            // An unloadable level falls back to boosters 1, 2 and 3.
            return (new int[] { 1, 2, 3 });
        }

        // The slot order sets display priority: pin (1), swap (5), spectrum (2), slingshot (3),
        // scissors (10), dynamite (7), shuffle (9). Only the first three enabled boosters are
        // shown.
        int[] boosters = new int[] { -1, -1, -1, -1, -1, -1, -1, -1 };
        int[] shownBoosters = new int[] { -1, -1, -1 };

        // A booster is offered only when the level enables it and MaxLevel has reached the first
        // level that introduced it. BoosterUnlockLevel must already hold the id, which needs
        // InitializeStarsForScore to have run.
        if (LoadedLevel.boosterPin && MaxLevel >= BoosterUnlockLevel[1])
        {
            boosters[0] = 1;
        }
        if (LoadedLevel.boosterSwap && MaxLevel >= BoosterUnlockLevel[5])
        {
            boosters[1] = 5;
        }
        if (LoadedLevel.boosterSpectrum && MaxLevel >= BoosterUnlockLevel[2])
        {
            boosters[2] = 2;
        }
        if (LoadedLevel.boosterSlingshot && MaxLevel >= BoosterUnlockLevel[3])
        {
            boosters[3] = 3;
        }
        if (LoadedLevel.boosterScissors && MaxLevel >= BoosterUnlockLevel[10])
        {
            boosters[4] = 10;
        }
        if (LoadedLevel.boosterDynamite && MaxLevel >= BoosterUnlockLevel[7])
        {
            boosters[6] = 7;
        }
        if (LoadedLevel.boosterShuffle && MaxLevel >= BoosterUnlockLevel[9])
        {
            boosters[7] = 9;
        }

        // Copies enabled slots in order until three are taken. With pin, spectrum, dynamite and
        // shuffle enabled the result is {1, 2, 7}. With only swap enabled it is {5, -1, -1}.
        int j = 0;

        for (int i = 0; i < boosters.Length; i++)
        {
            if (boosters[i] != -1 && j < 3)
            {
                shownBoosters[j] = boosters[i];
                j++;
            }
        }

        return shownBoosters;
    }

    /// <summary>
    /// Returns 0 rows with a warning when the level cannot be loaded.
    /// </summary>
    public static int getLevelRows(int Level, bool IsBonusLevel)
    {
        PrepareLevelData(Level, IsBonusLevel);

        if (LoadedLevel == null)
        {
            Debug.LogWarning("LevelData.getLevelRows(" + Level + ") : Level undefined");
            return 0;
        }

        return LoadedLevel.maxRow;
    }

    /// <summary>
    /// Returns 0 columns with a warning when the level cannot be loaded.
    /// </summary>
    public static int getLevelCols(int Level, bool IsBonusLevel)
    {
        PrepareLevelData(Level, IsBonusLevel);

        if (LoadedLevel == null)
        {
            Debug.LogWarning("LevelData.getLevelCols(" + Level + ") : Level undefined");
            return 0;
        }

        return LoadedLevel.maxCol;
    }
}   
