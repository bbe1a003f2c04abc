using UnityEngine;

//Esta clase es la encargada de comtener la informacion de cada uno de los niveles del juego
public class Level : ScriptableObject
{
    //------------------Datos del nivel------------------//
    public int maxRow;         //Número máximo de las filas del nivel
    public int maxCol;         //Número máximo de las columnas del nivel
    public int color;          //El color inicial del fondo del nivel
    public int[] world;        //La matriz que contiene la estructura del fondo del nivel
    /// <summary>
    /// Whoever fills this keeps block at the same length as world.
    /// </summary>
    public int[] block;        //El bloque que se debe limpiar si, por example, el nivel es de bloques(Debe tener el mismo tamaño del "world" )
    public int[] vir;          //Si el nivel tiene huecos(virtual) este int sera para remplazar las ruedas 
    /// <summary>
    /// balloons, balloonsBonus and balloonsExtra are read and written index by index in one loop,
    /// so the three arrays keep one length.
    /// </summary>
    public int[] balloons;     //Colores de los globos que apareceran de manera aleatoria
    public int[] balloonsBonus;//Globos especiales que puede aparecer
    public int[] balloonsExtra;//Globos especiales que apareceran en el nivel (en actualizacion)
    public int[] tutorialBalloon;//Tutoriales
    public int[] tutorialHandPosition;//Tutoriales
    public int[] tutorialHandAnimation;//Tutoriales
    /// <summary>
    /// When tutorialBooster is set, the first entry is taken as the id of the booster this level
    /// introduces.
    /// </summary>
    public int[] tutorialBoosterPosition;//Tutoriales
    public int[] tutorialBoosterAnimation;//Tutoriales
    /// <summary>
    /// GetLevelStars tests maxScore, then midScore, then minScore, so the three should rise in that
    /// order.
    /// </summary>
    public int minScore;       //Puntuacion minima para la 1 estrella
    public int midScore;       //Puntuacion minima para la 2 estrella
    public int maxScore;       //Puntuacion minima para la 3 estrella
    public bool checkBallon;   //Activar globos alarmas 
    public bool tutorial;      //Activar tutoriales
    public bool tutorialMode;     //Activar tutoriales
    public bool tutorialBooster;  //Activar tutoriales
    /// <summary>
    /// GetMode checks blocksMode, escapeMode, fallMode, moveMode, then timeMode, and the first true
    /// flag sets the mode.
    /// </summary>
    public bool moveMode;      //Activar modo movientos
    public bool timeMode;      //Activar modo tiempo
    public bool blocksMode;    //Activar modo bloqueos
    public bool defineBalloons;//Para cambiar el orden en el que aparecen los globos
    /// <summary>
    /// Only reported while blocksMode is set; otherwise GetBlocks returns 0.
    /// </summary>
    public int blocksCount;    //Cantidad de balloons para el modo bloqueos
    public int time;           //Tiempo en segundos del nivel (el modo de tiempo)
    public int move;           //Numero de movimientos (el modo de move)
    public bool escapeMode;    //Activar modo escape
    public bool fallMode;      //Activar modo mesero
    public int escOrFallCount; //Cada cuantos movientos aparece el elemento de caida (SandWich,Milano)
    public bool defineFallObj; // dejar esto en "false"(por el momento)
    public int croissant;      //Croissant en el modo de caida (UnUsed)
    public int sandwich;       //Sandwich en el modo de caida (UnUSed)
    public bool wrap;          //(Fall) El nivel se voltea para caer (UnUSED)

    //------------------Activar boosters para jugador------------------//
    public bool boosterPin;    //Mano/Martillo
    /// <summary>
    /// Each booster flag is shown only once the player's highest level reaches the level whose
    /// booster tutorial introduces it.
    /// </summary>
    public bool boosterSpectrum;//Toogle (Cambiar balones del mismo color)
    public bool boosterSlingshot; //SLinger
    public bool boosterSwap;   //SWap (Cambiar de posicion)
    public bool boosterScissors; //Tijeras
    public bool boosterFan;  //Ventilador(Fan)
    public bool boosterDynamite; //Dinamita
    public bool boosterShuffle;//Randomizar posiciones de balnes (Shuffle)
    public bool addPropperler; //Rediseñar (se activa si es el ultimo movimietno disponible)

    //------------------Usado para que el objeto anterior aprezca cuando termina el nivel a jugar------------------//
    public int[] tutorialTxt;
}
