/*
 * Shows the saved progress of world w on two text meshes and switches its renderers on and off.
 */
using System;
using UnityEngine;

[Serializable]
public class pInfo : MonoBehaviour {
    public PassScript ps;
    public Renderer[] renders;
    public Renderer clickMe;

    //what world this info is for
    public int w;
    //goal info
    public TextMesh gText;
    //percent collected
    public TextMesh cText;

    public float sc;
    
    public void getInfo() {
        if(ps == null) ps = (PassScript)GameObject.Find("Passer").transform.GetComponent(typeof(PassScript));
        int t;
        // Each save entry packs two counts: t/100 out of 15 becomes the percent and t%100 out of
        // 45 the goal count, so t = 1234 gives 12/15, shown as 80%, and 34/45. With fewer than
        // nine entries t falls back to zero.
        if(ps.saveData.Length >= 9) t = ps.saveData[w];
        else t = 0;

        cText.text = (((t/100)/15.0f)*100).ToString("##0") + "%";
        gText.text = (t%100).ToString() + "/45";
    }

    public string inf() {
        return cText.text + "/" + gText.text;
    }

    public void show() {
        getInfo();
        for(int i = 0; i < renders.Length; i++) renders[i].enabled = true;
        showClick();
    }

    public void hide() {
        for(int i = 0; i < renders.Length; i++) renders[i].enabled = false;
        if(clickMe != null) clickMe.enabled = false;
    }

    public void toBool(bool b) {
        if(b) show();
        else hide();
    }

    public void hideClick() {
        if(clickMe != null) clickMe.enabled = false;
    }

    public void showClick() {
        if(clickMe != null) clickMe.enabled = true;
    }
}
