/*
 * Acts as a page indicator that turns four pgScrollSc pages together and prints a page number
 * beside itself. Start staggers the pages at 0, 0.25, 0.5 and 0.75, and pgUp and pgDn move every
 * page by one quarter, so they keep that spacing. The object glides a tenth of the way to goal
 * each frame until it is within 0.1.
 */
using System;
using UnityEngine;

[Serializable]
public class pgScroller : MonoBehaviour {
    public MenuScript ms;
    public GUISkin skin;
    public pgScrollSc[] pages;
    public Transform up, dn;

    public Vector3 goal;

    public string pg;

    // Use this for initialization
    void Start () {
        for(int i = 0; i < 4; i++) pages[i].setT(0.25f*i);
        goal = transform.position;
    }
    
    // Update is called once per frame
    void Update () {
        Vector3 dif = goal - transform.position;
        if(dif.magnitude > 0.1f) transform.position += dif*0.1f;
    }

    public void OnGUI() {
        if(!ms.fade.dark) {
            GUI.skin = this.skin;
            pg = String.Empty;
            // World 9 shows the menu's cpage plus one, world 10 the page from PassScript, and any
            // other world an empty label.
            if(ms.ps.world == 9) pg = (ms.cpage + 1).ToString();
            else if(ms.ps.world == 10) pg = (ms.ps.getPage()).ToString();

            Vector2 mine = Camera.main.WorldToScreenPoint(transform.position);
            // After y is flipped into GUI coordinates, the 50-pixel shift centres the 100×100
            // label rect on the object.
            mine = new Vector2(0,Screen.height) + new Vector2(mine.x - 50, -mine.y - 50);

            int i;
            for(i = 0; i < 8; i++) {
                GUI.Label(new Rect(mine.x + 2*Mathf.Cos(i*Mathf.PI/4), mine.y + 2*Mathf.Sin(i*Mathf.PI/4), 100, 100), pg, GUI.skin.customStyles[12]);
            }
            GUI.Label(new Rect(mine.x, mine.y, 100, 100), pg, GUI.skin.customStyles[11]);
        }
    }

    public void pgUp() {
        foreach(pgScrollSc p in pages) p.play();
    }

    public void pgDn() {
        foreach(pgScrollSc p in pages) p.playR();
    }

    public void hide() {
        goal = new Vector3(0, 25, 0);
    }

    public void show() {
        goal = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.93f, Screen.height/2f - 30, 5));
    }

    public void hideUp() {
        up.localPosition = new Vector3(0, 20, 0);
        // Hiding parks the arrow at y 20; upShown tests below 10 and dnShown below 20, so either
        // one reads a parked arrow as hidden.
        foreach(pgScrollSc p in pages) if(p.goalTime >= 0.75f) p.rend.enabled = false;
    }

    public void showUp() {
        up.localPosition = new Vector3(0, 1.05f, 0);
    }

    public void hideDn() {
        dn.localPosition = new Vector3(0, 20, 0);
        foreach(pgScrollSc p in pages) if(p.goalTime <= 0.25f) p.rend.enabled = false;
    }

    public void showDn() {
        dn.localPosition = new Vector3(0, -1.05f, 0);
    }

    public bool dnShown() {
        return (dn.localPosition.y < 20);
    }

    public bool upShown() {
        return (up.localPosition.y < 10);
    }
}
