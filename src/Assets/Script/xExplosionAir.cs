/*
 * Plays a balloon-burst effect on one board cell. Start looks up every child effect by name, so it
 * must run before anything else. playExplosion starts a fading frame-by-frame sprite sequence;
 * depending on its arguments it also fires particles, a row, column or area blast, and a score
 * popup. While the effect is enabled, Update shows one sprite frame per call and hides the row and
 * column renderers when their animations end. On the last frame it restores color and turns the
 * sprite off. init raises the board's explosion counter, and the end of the sequence lowers it by
 * one.
 */
using UnityEngine;

public class xExplosionAir : MonoBehaviour {

    private bool enable = false;
    private bool _repaint = false;
    public int spriteCount = 0;
    private float diff = 0.0f;
    private float alpha = 1.0f;
    private tk2dSprite sprite1;

    private GameObject _row;
    private GameObject _col;

    /// <summary>
    /// Each of the nine sheet frames plays for two Update calls, except the last one, giving 17
    /// entries. spriteCount indexes this array.
    /// </summary>
    private int[] spriteAnimation = new int[] { 0, 0, 1 , 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 8 };
    private GameObject numbers;
    private MeshRenderer renderer;

    private MeshRenderer _rendererRowExplosion;
    private MeshRenderer _rendererColExplosion;

    private ParticleSystem shockWave;
    private ParticleSystem starSmall;
    private ParticleSystem starBig;
    private ParticleSystem balloonParticles;
    private ParticleSystem _classicBombExplosion;

    private BalloonScore balloonScore;

    public BoardScript _boardScritp;
    
    Color newSpriteColor;
    Color oldSpriteColor;

    /// <summary>
    /// True while this explosion is counted in the board's explosion counter. It keeps each +1
    /// matched by a single -1.
    /// </summary>
    private bool _explosion = false;

	void Start () {
        sprite1 = this.transform.FindChild("air").GetComponent<tk2dSprite>();
        if (sprite1 == null) {
            Debug.Log("explosion Start() sprite = NULL");
        }
        renderer = this.transform.FindChild("air").GetComponent<MeshRenderer>();
        shockWave = this.transform.FindChild("ShockFlame").GetComponent<ParticleSystem>();
        starBig = this.transform.FindChild("ParticlesBalloonsStarBIG2").GetComponent<ParticleSystem>();
        starSmall = this.transform.FindChild("ParticlesBalloonsStarSmall").GetComponent<ParticleSystem>();
        balloonParticles = this.transform.FindChild("ParticlesColor").GetComponent<ParticleSystem>();
        _classicBombExplosion = this.transform.FindChild("_arroundExplosion").GetComponent<ParticleSystem>();

        balloonParticles.transform.position = transform.position;

        
        numbers = this.transform.FindChild("BalloonScore").transform.gameObject;
        balloonScore = numbers.GetComponent<BalloonScore>();
        
        newSpriteColor = oldSpriteColor = sprite1.color;

        _row = this.transform.FindChild("_rowExplosion").transform.gameObject;
        _rendererRowExplosion = _row.GetComponentInChildren<MeshRenderer>();
        
        _col = this.transform.FindChild("_colExplosion").transform.gameObject;
        _rendererColExplosion = _col.GetComponentInChildren<MeshRenderer>();

        spriteCount = 0;
    }



    void Update() {
        if (enable) {
            // spriteCount is incremented after use, and the check below stops playback once it
            // passes 16, so the index stays within the 17 entries.
            sprite1.SetSprite(setSprite(spriteAnimation[spriteCount]));
           
            diff += 0.03f;
            // alpha is 1 - diff, falling 0.03 per frame. On the 17th frame diff is 0.51, so the
            // sprite ends at about 0.49 alpha.
            newSpriteColor.a = Mathf.MoveTowards(0, 1, alpha - diff);

            sprite1.color = newSpriteColor;
            spriteCount++;

            if (!_row.animation.isPlaying) {
                _rendererRowExplosion.enabled = false;
            }

            if (!_col.animation.isPlaying) {
                _rendererColExplosion.enabled = false;
            }

            if (_explosion && spriteCount > spriteAnimation.Length - 1) {
                _boardScritp.incExplosionCounter(-1);
                _explosion = false;
            }

            if (spriteCount > spriteAnimation.Length - 1) {
                sprite1.color = oldSpriteColor;
                newSpriteColor = oldSpriteColor;
                    renderer.enabled = false;
                enable = false;
                _repaint = false;
            }
        }
        else {

            // Row and column blasts can outlast the 17-frame sprite sequence, so their renderers
            // are also switched off here when their animations finish.
            if (_rendererRowExplosion.enabled) {
                if (!_row.animation.isPlaying) {
                    _rendererRowExplosion.enabled = false;
                }
            }

            if (_rendererColExplosion.enabled) {
                if (!_col.animation.isPlaying) {
                    _rendererColExplosion.enabled = false;
                }
            }
            
        }

    }

    /// <summary>
    /// Marks the explosion as counted and adds one to the board counter. playExplosion first
    /// removes any earlier count, so a restart does not add a second count.
    /// </summary>
    void init() {
        newSpriteColor = oldSpriteColor = sprite1.color;
        _explosion = true;

        if (_explosion) {
            _boardScritp.incExplosionCounter(1);
        }


        spriteCount = 0;
        if (!_row.animation.isPlaying) {
            _rendererRowExplosion.enabled = false;
        }

        if (!_col.animation.isPlaying) {
            _rendererColExplosion.enabled = false;
        }

    }
    
    public void playExplosion(int bomb, int balloonType, int score, bool playParticles, int col, bool repaint = true) {
        // While _repaint is set, further calls are ignored until the sequence ends. Passing
        // repaint as false lets a later call restart it.
        if (_repaint) {
            return;
        }

        _repaint = repaint;

        if (_explosion) {
            _boardScritp.incExplosionCounter(-1);
        }

        if (!enable) {
            if (bomb == 0 ||
                 bomb == 1 ||
                 bomb == 2) {

                if (!_explosion) {
                    _explosion = true;
                }
            }
        }


        init();
        spriteCount = 0;
        sprite1 = this.transform.FindChild("air").GetComponent<tk2dSprite>();
        // Resetting to opaque white and setting diff to 0 restarts the fade from full alpha.
        newSpriteColor = oldSpriteColor = sprite1.color = new Color(1, 1, 1, 1);
        diff = 0;
        
        if (playParticles) {
            // Small-star particles are tinted by balloon type through the shader's _TintColor
            // property.
            starSmall.renderer.material.SetColor("_TintColor", setParticleColor(balloonType));

            starSmall.Play();
            shockWave.Play();
        }

        // Bomb 1 plays the row blast, 2 the column blast and 3 the surrounding particle blast. Any
        // other value plays only the burst sprite.
        if (bomb == 1) {
            _row.animation.Play();
            _rendererRowExplosion.enabled = true;
        }

        if (bomb == 2) {
            _col.animation.Play();
            _rendererColExplosion.enabled = true;
        }

        if (bomb == 3) {
            _classicBombExplosion.Play();
        }

        if (score > 0) {
            // The score popup starts at this object's local position. Column parity is passed to
            // its init; for example, column 3 gives false.
            balloonScore.transform.gameObject.transform.position = transform.localPosition;
            balloonScore.startPos = balloonScore.prewPos = transform.localPosition;
            balloonScore.type = balloonType;
            balloonScore._score = score;
            balloonScore.init(col % 2 == 0);
        }

        spriteCount = 0;

        spriteCount = 0;
        renderer.enabled = true;
        enable = true;
    }


    /// <summary>
    /// Maps frames 0–8 to sheet sprite names. Any other number falls back to frame 0.
    /// </summary>
    private string setSprite(int anim) {
        if (anim == 0) {
            return "SprSheetGameEffectBalloonExplosion/0";
        }
        else if (anim == 1) {
            return "SprSheetGameEffectBalloonExplosion/1";
        }
        else if (anim == 2) {
            return "SprSheetGameEffectBalloonExplosion/2";
        }
        else if (anim == 3) {
            return "SprSheetGameEffectBalloonExplosion/3";
        }
        else if (anim == 4) {
            return "SprSheetGameEffectBalloonExplosion/4";
        }
        else if (anim == 5) {
            return "SprSheetGameEffectBalloonExplosion/5";
        }
        else if (anim == 6) {
            return "SprSheetGameEffectBalloonExplosion/6";
        }
        else if (anim == 7) {
            return "SprSheetGameEffectBalloonExplosion/7";
        }
        else if (anim == 8) {
            return "SprSheetGameEffectBalloonExplosion/8";
        }
        return "SprSheetGameEffectBalloonExplosion/0";
    }


    private const int BALLOON_DARK_BLUE = 0;
    private const int BALLOON_RED = 1;
    private const int BALLOON_PURPLE = 2;
    private const int BALLOON_GREEN = 3;
    private const int BALLOON_PINK = 4;
    private const int BALLOON_ORANGE = 5;

    /// <summary>
    /// Converts 0–255 channel values to Unity's 0–1 range; for example, purple's red is 102/255 =
    /// 0.4. Unknown types return white.
    /// </summary>
    private Color setParticleColor(int type) {

        switch (type) {
            case BALLOON_DARK_BLUE:
                return new Color(24.0f/255.0f, 102.0f / 255.0f, 162.0f / 255.0f);
            case BALLOON_RED:
                return new Color(159.0f / 255.0f, 11.0f / 255.0f, 0.0f);
            case BALLOON_PURPLE:
                return new Color(102.0f / 255.0f, 45.0f / 255.0f, 144.0f / 255.0f);
            case BALLOON_GREEN:
                return new Color(82.0f / 255.0f, 202.0f / 255.0f, 73.0f / 255.0f);
            case BALLOON_PINK:
                return new Color(239.0f / 255.0f, 99.0f / 255.0f, 188.0f / 255.0f);
            case BALLOON_ORANGE:
                return new Color(1, 111 / 255.0f, 0f/255.0f);
            default:
                return Color.white;
        }
    }
}
