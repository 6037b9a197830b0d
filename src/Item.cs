/*
 * Models a usable item. exe checks that the player can pay its stat costs, appends one summary
 * line per non-zero effect to the item's text, applies the changes through
 * CombatRunner.deltaValues and queues the text with code 13. The next step, doReply, picks the
 * reply matching the enemy's opinion and hands over to code 15.
 */
using UnityEngine;

public class Item
{
    string name;

    Effect opEffect;
    Effect coolEffect;
    Effect confidenceEffect;
    Effect cleverEffect;

    Effect serSilEffect;
    Effect cynIdlEffect;

    SayBlock[] text;
    /// <summary>
    /// Replies are tried in array order by doReply.
    /// </summary>
    Reply[] replys;

    public string getName()
    {
        return name;
    }
    void constBody(string _name, Effect _op, Effect _cool, Effect _conf, Effect _clev, Effect _ss, Effect _ci,
        SayBlock[] _text, Reply[] _replys)
    {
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

    /// <summary>
    /// Returns a new array one longer with ad at the end; arr itself is not changed, e.g. 2 blocks
    /// plus 1 gives 3.
    /// </summary>
    public SayBlock[] addIn(SayBlock[] arr, SayBlock ad)
    {
        SayBlock[] resBlock = new SayBlock[arr.Length + 1];
        for (int a = 0; a < resBlock.Length - 1; a++)
        {
            resBlock[a] = arr[a];
        }
        resBlock[resBlock.Length - 1] = ad;
        return resBlock;
    }

    public Item(string _name, Effect _op, Effect _cool, Effect _conf, Effect _clev, Effect _ss, Effect _ci, 
        SayBlock[] _text, Reply[] _replys)
    {
        constBody(_name, _op, _cool, _conf, _clev, _ss, _ci, _text, _replys);
    }

    /// <summary>
    /// The short form gives every stat and axis effect except opinion a zero Effect.
    /// </summary>
    public Item(string _name, Effect _op, SayBlock[] _text, Reply[] _replys)
    {
        Effect noEffect = new Effect(0, 0);
        constBody(_name, _op, noEffect, noEffect, noEffect, noEffect, noEffect, _text, _replys);
    }

    public bool exe(CombatRunner cr, UIInterface ui)
    {
        SayBlock[] holdText = text;
        // Each effect is read once, so the same number is used for both the message and the
        // change.
        int co = coolEffect.getVal();
        int con = confidenceEffect.getVal();
        int cle = cleverEffect.getVal();

        // An item can't bring a stat to 0 or below: with cool 15, a cost of 15 is refused and 14
        // leaves 1. Only the first failing stat is reported, and nothing changes.
        if (co * -1 >= cr.getCool())
        {

            ui.textDisp("", "Not enough cool to use \""+name+"\"");
            return false;
        }
        else if (con * -1 >= cr.getConf())
        {

            ui.textDisp("", "Not enough confidence to use \"" + name + "\"");
            return false;
        }
        else if (cle * -1 >= cr.getClev())
        {

            ui.textDisp("", "Not enough cleverness to use \"" + name + "\"");
            return false;
        }

        // Stat lines get 1 or -1 as a third argument by sign; the axis lines below don't.
        if (co != 0)
        {
            string sel = co > 0 ? " increased " : " decreased ";
            text = addIn(text, new SayBlock("", "Cool " + sel + " by " + Mathf.Abs(co) + ".", co > 0 ? 1 : -1));
        }
        if (con != 0)
        {
            string sel = con > 0 ? " increased " : " decreased ";
            text = addIn(text, new SayBlock("", "Confidence " + sel + " by " + Mathf.Abs(con) + ".", con > 0 ? 1 : -1));
        }
        if (cle != 0)
        {
            string sel = cle > 0 ? " increased " : " decreased ";
            text = addIn(text, new SayBlock("", "Cleverness " + sel + " by " + Mathf.Abs(cle) + ".", cle > 0 ? 1 : -1));
        }
        Debug.Log("first el: "+text[0].txt);

        int op = opEffect.getVal();
        int s = serSilEffect.getVal();
        int c = cynIdlEffect.getVal();

        if (s != 0)
        {
            string sel = s > 0 ? "Silly" : "Serious";
            text = addIn(text, new SayBlock("", sel + " increased by " + Mathf.Abs(s) + "."));
        }
        if (c != 0)
        {
            string sel = c > 0 ? "Cynical" : "Idealism";
            text = addIn(text, new SayBlock("", sel + " increased by " + Mathf.Abs(c) + "."));
        }
        if (op != 0)
        {
            string sel = op > 0 ? " increased " : " decreased ";
            text = addIn(text, new SayBlock("", "Opinion " + sel + " by " + Mathf.Abs(op) + ".", op > 0 ? 1 : -1));
        }

        

        cr.deltaValues(op, co, con, cle, s, c);
        ui.loadSayBlockArray(text, 13);
        cr.pointCode = 13;
        // Restoring text drops the appended lines, so they don't pile up on the next use.
        text = holdText;
        return true;
    }
    public void doReply(CombatRunner cr, UIInterface ui, Enemy ene)
    {
        // The first reply whose canSay accepts the opinion wins; if none does, no text is queued
        // but code 15 is still set.
        for(int a = 0; a < replys.Length; a++)
        {
            if (replys[a].canSay(ene.opinion))
            {
                ui.loadSayBlockArray(replys[a].text, 15);
                break;
            }
        }
        cr.pointCode = 15;
    }
}
