using UnityEngine;
//Esto genera un elemento para instantiar nivel.

public class LevelPrefab : MonoBehaviour
{
    //------------------Datos del nivel------------------//
    public int maxRow;         //Número máximo de las filas del nivel
    /// <summary>
    /// Same fields and names as Level, so values can be carried between the two one to one.
    /// </summary>
    public int maxCol;         //Número máximo de las columnas del nivel
    public int color;          //El color inicial del fondo del nivel
    public int[] world;        //La matriz que contiene la estructura del fondo del nivel
    public int[] block;        //El bloque que se debe limpiar si, por example, el nivel es de bloques(Debe tener el mismo tamaño del "world" )
    public int[] vir;          //Si el nivel tiene huecos(virtual) este int sera para remplazar las ruedas 
    
    /// <summary>
    /// The three balloon arrays go together index by index and keep one length.
    /// </summary>
    public int[] balloons;     //Colores de los globos que apareceran de manera aleatoria
    public int[] balloonsBonus;//Colores de los globos especiales que aparecen
    public int[] balloonsExtra;//Colores de globos especiale que apareceran en el nivel
    public int[] tutorialBalloon;
    public int[] tutorialHandPosition;
    public int[] tutorialHandAnimation;
    /// <summary>
    /// With tutorialBooster set, the first entry is read as the id of the booster this level
    /// introduces.
    /// </summary>
    public int[] tutorialBoosterPosition;
    public int[] tutorialBoosterAnimation;
    /// <summary>
    /// Stars are checked from maxScore down, so the thresholds should rise from min to max.
    /// </summary>
    public int minScore;       //Puntuacion minima para la 1 estrella
    public int midScore;       //Puntuacion minima para la 2 estrella
    public int maxScore;       //Puntuacion minima para la 3 estrella
    public bool checkBallon; //alarmas

    public bool tutorial;
    public bool tutorialMode;
    public bool tutorialBooster;

    /// <summary>
    /// When several mode flags are on, blocks wins, then escape, fall, moves and time.
    /// </summary>
    public bool moveMode;      //Activar modo movientos
    public bool timeMode;      //Activar modo tiempo
    public bool blocksMode;    //Activar modo bloqueos
    public bool defineBalloons;//Para cambiar el orden en el que aparecen los globos
    public int blocksCount;    //Cantidad de balloons para el modo bloqueos
    public int time;           //Tiempo en segundos del nivel (el modo de tiempo)
    public int move;           //Numero de movimientos (el modo de move)
    public bool escapeMode;    //Activar modo escape
    public bool fallMode;      //Activar modo mesero
    public int escOrFallCount; //Cada cuantos movientos aparece el elemento de caida (SandWich,Milano)
    public bool defineFallObj; // dejar esto en "false"(por el momento)
    public int croissant;      //Meotodo para la caida de elementos del nivel en el modo Fall 
    public int sandwich;       //Metodo para la caida de elementos del nivel en el modo Fall 
    public bool wrap;          

    /// <summary>
    /// A booster shows only if its flag is set and the player's highest level reaches its unlock
    /// level.
    /// </summary>
    public bool boosterPin;    //Mano/Martillo
    public bool boosterSpectrum;//Toogle (Cambiar balones del mismo color)
    public bool boosterSlingshot;//SLinger
    public bool boosterSwap;   //SWap (Cambiar de posicion)
    public bool boosterScissors;//Tijeras
    public bool boosterFan;     //Ventilador(Fan)
    public bool boosterDynamite;//Dinamita
    public bool boosterShuffle;//Randomizar
    public bool addPropperler;  //Rediseñar (se activa si es el ultimo movimietno disponible)

    public int[] tutorialTxt;
}
