/*
 * Runs turns of a dialogue-style combat. PlayerMove and EnemyMove each draw random stat changes
 * from their Effect ranges and add one summary SayBlock for each nonzero change to a copy of their
 * base text. They then pass the totals to CombatRunner.deltaValues, queue the lines on the
 * UIInterface and set cr.pointCode. Enemy.doThing runs one of its EnemyMoves, picked at random.
 * PlayerMove.doReply queues the first Reply whose opinion range contains the enemy's opinion.
 * SayBlock.disp shows one line and plays a sound chosen by its audio value.
 */
using UnityEngine;

public class PlayerMove

{
    private string name;

    private Effect opEffect; //opinion of the person you're talking to

    /// <summary>
    /// The cool, confidence and cleverness effects also act as costs: exe refuses the move when a
    /// negative draw would take the matching CombatRunner stat to zero or below.
    /// </summary>
    private Effect coolEffect;

    private Effect confidenceEffect;

    private Effect cleverEffect;

    /// <summary>
    /// Drawn in exe and passed as the fifth and sixth arguments of deltaValues; a positive draw is
    /// reported as Silly or Cynical, a negative one as Serious or Idealism.
    /// </summary>
    private Effect serSilEffect;

    private Effect cynIdlEffect;

    /// <summary>
    /// Base lines of the move; exe builds extended copies and points this field back at the base
    /// array when it finishes.
    /// </summary>
    private SayBlock[] text;
    

    /// <summary>
    /// Candidate enemy answers, tried in array order by doReply.
    /// </summary>
    private Reply[] replys;

    /// <summary>
    /// Returns a new array one longer than arr with ad at the end, leaving arr unchanged, which is
    /// what lets exe restore its base text; for example, a length-2 input gives length 3 with ad at
    /// index 2.
    /// </summary>
    public SayBlock[] addIn(SayBlock [] arr, SayBlock ad){
        SayBlock [] retVal = new SayBlock[arr.Length +1];
        for(int x = 0; x < retVal.Length - 1 ; x ++){
            retVal[x] = arr[x];
        }
        retVal[retVal.Length - 1] = ad;
        return retVal;
    }

    public string getName(){
        return this.name;
    }

    private void constBody(string _name, Effect _op, Effect _cool, Effect _conf, Effect _clev, Effect _ss, Effect _ci, SayBlock[] _text, Reply[] _replys){
         name = _name;
        opEffect = _op;
        coolEffect = _cool;
        confidenceEffect = _conf;
        cleverEffect = _clev;
        serSilEffect = _ss;
        cynIdlEffect = _ci;
        text = _text;
        replys = _replys;
    }

    public PlayerMove(string _name, Effect _op, Effect _cool, Effect _conf, Effect _clev, Effect _ss, Effect _ci, SayBlock[] _text, Reply[] _replys)
    {
       constBody(_name, _op, _cool, _conf, _clev, _ss, _ci, _text, _replys);
        
    }

    public PlayerMove(string _name, Effect _op, SayBlock[] _text, Reply[] _replys){
        
        // One Effect(0, 0) fills all five unused slots; Random.Next(0, 0) returns 0, so these
        // stats never change and never block exe.
        Effect noEffect = new Effect(0, 0);
        constBody(_name, _op, noEffect, noEffect, noEffect, noEffect, noEffect, _text, _replys);
    }

    /// <summary>
    /// Returns false after showing a message, with no stat change and nothing queued, when the move
    /// can't be afforded; otherwise it applies the draws, queues the text and returns true.
    /// </summary>
    public bool exe(CombatRunner cr, UIInterface ui){
        SayBlock[] holdText  =this.text;
        //set Text 
        int c = this.coolEffect.getVal();
        int con =this.confidenceEffect.getVal();
        int cl = this.cleverEffect.getVal();
        // Each value is drawn once, and that same value is both checked and applied. The check
        // rejects when the cost equals or exceeds the current stat: with c = -5 and cool 5, 5 >= 5
        // fails. Cool is tested first, then confidence, then cleverness, and only the first
        // failure is reported.
        if (c*-1 >= cr.getCool()) {
            ui.textDisp("", "Not enough cool to use \"" + name + "\"");
            return false;
            
        } else if (con*-1 >= cr.getConf()) {
            ui.textDisp("", "Not enough confidence to use \"" + name + "\"");
            return false;
            
        } else if (cl*-1 >= cr.getClev()) {
            ui.textDisp("", "Not enough cleverness to use \"" + name + "\"");
            return false;
            
        } else {
            // Summary lines get audio 1 for a gain and -1 for a loss, so disp plays the up or down
            // sound.
            if(c != 0){
            string sign = (c > 0) ? " increased " : " decreased ";
            text = addIn(text, new SayBlock("", "Cool "+sign+" by " + Mathf.Abs(c) + ".", (c > 0) ? 1 : -1) );
			}
			if(con != 0){
            string sign = (con > 0) ? " increased " : " decreased ";
            text = addIn(text, new SayBlock("", "Confidence "+sign+" by " + Mathf.Abs(con) + ".", (con > 0) ? 1 : -1) );
			}
			if(cl != 0){
            string sign = (cl > 0) ? " increased " : " decreased ";
            text = addIn(text, new SayBlock("", "Cleverness "+sign+" by " + Mathf.Abs(cl) + ".", (cl > 0) ? 1 : -1) );
			}
        }
        // These three values have no affordability check and are drawn only once the stat checks
        // have passed.
        int op = this.opEffect.getVal();
        int s = this.serSilEffect.getVal();
        int i = this.cynIdlEffect.getVal();
        // These lines use the two-argument SayBlock, so they have audio 0 and no sound; the label
        // alone gives the direction, so s = -3 reads "Serious increased by 3".
        if(s != 0){
            string sign = (s > 0) ? "Silly" : "Serious";
            text = addIn(text, new SayBlock("", sign+" increased by " + Mathf.Abs(s) + "." ));
        }
        if(i != 0){
            string sign = (i > 0) ? "Cynical" : "Idealism";
            text = addIn(text, new SayBlock("", sign+" increased by " + Mathf.Abs(i) + "." ));
        }
        if(op != 0){
            string sign = (op > 0) ? " increased " : " decreased ";
            text = addIn(text, new SayBlock("", "Opinion "+sign+" by " + Mathf.Abs(op) + ".", (op > 0) ? 1 : -1) );
        }

        cr.deltaValues(op, c, con, cl, s, i);
        // The list is queued with 14, the code that pointCode is set to; EnemyMove does the same
        // with 16.
        ui.loadSayBlockArray(this.text, 14);

        cr.pointCode = 14;
        // Resets to the base array so the next call starts without this call's summary lines; the
        // array already queued keeps them.
        this.text = holdText;
        return true;
    }

    /// <summary>
    /// Replies are scanned in order and the first whose inclusive range contains ene.opinion is
    /// queued; with ranges 0–50 and 50–100, an opinion of 50 picks the first. If none match,
    /// nothing is queued but pointCode still becomes 15.
    /// </summary>
    public void doReply(CombatRunner cr, UIInterface ui, Enemy ene){

        for(int x = 0; x < replys.Length; x++){
            if(replys[x].canSay(ene.opinion)){
                ui.loadSayBlockArray(this.replys[x].text, 15);
                break;
            }
        }
        cr.pointCode = 15;

    }

}

/// <summary>
/// Gives a random integer in [min, max), because max is exclusive: Effect(10, 15) yields 10 to 14
/// and Effect(0, 0) always yields 0. If min is greater than max, Random.Next throws.
/// </summary>
public class Effect {
    public int min;
    public int max;
    private System.Random r = new System.Random();

    public Effect(int _min, int _max) {
        this.min = _min;
        this.max = _max;
    }

    public int getVal() {
        return r.Next(this.min, this.max);
    }
}


/// <summary>
/// An enemy answer that can be used while the opinion lies between threshLow and threshHigh, both
/// bounds included.
/// </summary>
public class Reply {
    public SayBlock[] text;
    public int threshLow;
    public int threshHigh;

    public Reply(SayBlock[] _text, int _threshLow, int _threshHigh){
        text = _text;
        threshLow = _threshLow;
        threshHigh = _threshHigh;
    }

    public bool canSay(int op){
        return (op >= this.threshLow && op <= this.threshHigh);
    }

}
public class SayBlock {
    public string txt;
    public string name;
    public int audio;

    public SayBlock(string _name, string _txt){
        this.txt = _txt;
        this.name = _name;
        this.audio = 0;
    }
    public SayBlock(string _name, string _txt, int _audio){
        this.txt = _txt;
        this.name = _name;
        this.audio = _audio;
    }

    /// <summary>
    /// Always shows the text first; audio 1 plays the up sound, -1 the down sound, and 69 then
    /// loads the level3 scene. Any other value only shows text.
    /// </summary>
    public void disp(UIInterface ui){
        ui.textDisp(this.name, this.txt);
        if(this.audio == 1){
            ui.playUp();
        }
        else if (this.audio == -1){
            ui.playDown();
        }


        if(this.audio == 69){
            UnityEngine.SceneManagement.SceneManager.LoadScene("level3");
        }

    }

}


/// <summary>
/// Unlike PlayerMove.exe, it has no cost check, passes 0 for both axis values and always returns
/// true.
/// </summary>
public class EnemyMove {
    public SayBlock[] text;
    public Effect op;
    public Effect cool;
    public Effect conf;
    public Effect clev;

    public EnemyMove(SayBlock[] _text, Effect _op, Effect _cool, Effect _conf, Effect _clev){
        this.text = _text;
        this.op = _op;
        this.cool = _cool;
        this.conf = _conf;
        this.clev = _clev;

    }

    public SayBlock[] addIn(SayBlock [] arr, SayBlock ad){
        SayBlock [] retVal = new SayBlock[arr.Length +1];
        for(int x = 0; x < retVal.Length - 1 ; x ++){
            retVal[x] = arr[x];
        }
        retVal[retVal.Length - 1] = ad;
        return retVal;
    }

    public bool exe (CombatRunner cr, UIInterface ui){
        SayBlock[] holdText = this.text;

        int c = this.cool.getVal();
        int con =this.conf.getVal();
        int cl = this.clev.getVal();
        if(c != 0){
            string sign = (c > 0) ? " increased " : " decreased ";
            text = addIn(text, new SayBlock("", "Cool "+sign+" by " + Mathf.Abs(c) + ".", (c > 0) ? 1 : -1) );
		}
		if(con != 0){
            string sign = (con > 0) ? " increased " : " decreased ";
            text = addIn(text, new SayBlock("", "Confidence "+sign+" by " + Mathf.Abs(con) + ".", (con > 0) ? 1 : -1) );
		}
		if(cl != 0){
            string sign = (cl > 0) ? " increased " : " decreased ";
            text = addIn(text, new SayBlock("", "Cleverness "+sign+" by " + Mathf.Abs(cl) + ".", (cl > 0) ? 1 : -1) );
		}

        int op = this.op.getVal();
        if(op != 0){
            string sign = (op > 0) ? " increased " : " decreased ";
            text = addIn(text, new SayBlock("", "Opinion "+sign+" by " + Mathf.Abs(op) + ".", (op > 0) ? 1 : -1) );
        }

        cr.deltaValues(op, c, con, cl, 0, 0);
        ui.loadSayBlockArray(this.text, 16);
        cr.pointCode = 16;

        // Resets to the base text so repeated uses don't pile up summary lines.
        this.text = holdText;
        return true;
    }

}


public class Enemy {
    public string name;
    public EnemyMove[] moves;
    public SayBlock[] battleCry;
    
    public SayBlock[] exitDialog;
    public int opinion;
    public float seriousBias;
    public float idealisticBias;

    public Enemy(string _name, SayBlock[] _battleCry, SayBlock[] _exitDialog, EnemyMove[] _moves, int _opinion, float _seriousBias, float _idealisticBias){
        this.name = _name;
        this.battleCry = _battleCry;
        this.exitDialog = _exitDialog;
        this.moves = _moves;
        this.opinion = _opinion;
        this.seriousBias = _seriousBias;
        this.idealisticBias = _idealisticBias;
    }


    /// <summary>
    /// Same as the full constructor but with both biases set to 0.
    /// </summary>
    public Enemy(string _name, SayBlock[] _battleCry, SayBlock[] _exitDialog, EnemyMove[] _moves, int _opinion){
        this.name = _name;
        this.battleCry = _battleCry;
        this.exitDialog = _exitDialog;
        this.moves = _moves;
        this.opinion = _opinion;
        this.seriousBias = 0.0f;
        this.idealisticBias = 0.0f;
    }

    public void doThing(CombatRunner cr, UIInterface ui){
        // Draws an index from 0 to Length - 1, so each move is equally likely; moves must not be
        // empty, since an empty array draws 0 and moves[0] is out of range. The result of exe is
        // ignored.
        Effect hold = new Effect(0, this.moves.Length);
        int r = hold.getVal();
        this.moves[r].exe(cr, ui);
    }

}
