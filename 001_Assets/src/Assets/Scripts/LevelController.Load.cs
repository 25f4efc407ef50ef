/*
 * Rebuilds a level from the rows in `objects`. Each row is a string array whose first field picks
 * a branch: 0 configures a pooled planet, 1 a pooled moon, and 2 a pooled `CollectScript` object
 * (paired ones get a second object from the pool). Any other value holds level-wide settings such
 * as tool, camera, time, fuel, background, music and borders. Rows in older, shorter layouts are
 * upgraded in place by appending or inserting default fields and writing the new array back into
 * `objects`. Row order matters, because planet types only adjust camera, time and velocity limits
 * that the settings row has not pinned or already defaulted. After every row is read, the method
 * sets bounds, the camera, music and the briefing, then waits one frame before the final goal and
 * trajectory updates and clears `loading`.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;

public partial class LevelController : MonoBehaviour
{
    /// <summary>
    /// Coroutine, so it has to be started with StartCoroutine. It sets `loading` and
    /// `Time.timeScale` to 0 for the whole run. Each element of `objects` must be a string[] or
    /// null, or the cast below throws. Numeric fields are parsed with Int32.Parse or
    /// invariant-culture float.Parse, so a malformed field throws FormatException and stops the
    /// load partway.
    /// </summary>
    public IEnumerator load()
    {
        //clear out
        selects = new List<Transform>();
        // Incremented exactly once per row, either for a blank row or at the end of a parsed one,
        // including the settings row. Each object's `objId` therefore equals its index in
        // `objects`.
        int objId = 0;
        loading = true;
        // Physics stays frozen while objects are repositioned. This method never sets the time
        // scale back.
        Time.timeScale = 0;
        if (edit) chatter.editHide = true;

        zBG.reset();

        // Both goal totals start from zero. reMaxGoal runs one frame after the loop.
        maxGoal = 0;
        maxGoalP = 0;
        // Stays true only until the first planet row is handled. After that, only the first
        // planet's type may move the camera depth.
        bool soloP = true;

        // Same list object as `objects`, so `objectList[index] = thing` replaces the stored row,
        // and upgraded rows stay upgraded for later saves.
        IList objectList = objects;
        for (int index = 0; index < objectList.Count; index++)
        {
            string[] thing = (string[])objectList[index];
            // A null row, or one with an empty first field, is treated as an empty slot. It still
            // uses up an id so later ids keep matching row indexes.
            if (thing == null || thing[0] == string.Empty) objId++;
            else {
                //set target to object
                if (Int32.Parse(thing[0]) == 0)
                {
                    // Always false here, so the rotation speed is always read from field 7.
                    bool ignoreRot = false;
                    //load planet
                    Transform newObj = oPool.getP();
                    PlanetScript pScr = (PlanetScript)newObj.gameObject.GetComponent(typeof(PlanetScript));

                    // Planet row layout: 1–2 position, 3–4 velocity, 5 mass, 6 scale, 7 rotation
                    // speed, 8 selectable flag, 9 name, 10 goal mass, 11 texture, 12 type, and an
                    // optional 13 static flag. Type 0, or any value outside 1–9, leaves camera,
                    // time and velocity settings untouched.
                    int pTy = Int32.Parse(thing[12]);
                    switch (pTy)
                    {
                        case 1:
                            // Each case sets depth only when the level does not pin the camera and
                            // this is the first planet, and sets time speed only when the level
                            // does not pin time. `velMax` is set only while it is still the -1
                            // sentinel. Because the settings branch swaps -1 for 20 before it
                            // finishes, these limits apply only to planets read before the
                            // settings row. For example, type 3 read first gives `velMax` 26.
                            if (!useLvCam && soloP) camSc.setZ(-23);

                            velSc = 0.3f;
                            if (!useLvTime) timeSpd = 1.5f;
                            if (velMax == -1) velMax = 15;
                            break;
                        case 2:
                            if (!useLvCam && soloP) camSc.setZ(-25);
                            if (!useLvTime) timeSpd = 0.75f;

                            velSc = 0.75f;
                            if (velMax == -1) velMax = 20;
                            break;
                        case 3:
                            if (!useLvCam && soloP) camSc.setZ(-30);
                            if (!useLvTime) timeSpd = 0.66f;

                            velSc = 1f;
                            if (velMax == -1) velMax = 26;
                            break;
                        case 4:
                            if (!useLvCam && soloP) camSc.setZ(-20);
                            if (!useLvTime) timeSpd = 0.8f;

                            velSc = 0.6f;
                            if (velMax == -1) velMax = 18;
                            break;
                        case 5:
                            if (!useLvCam && soloP) camSc.setZ(-100);
                            if (!useLvTime) timeSpd = 0.6f;


                            velSc = 2f;
                            if (velMax == -1) velMax = 40;
                            break;
                        case 6:
                            if (!useLvCam && soloP) camSc.setZ(-80);
                            if (!useLvTime) timeSpd = 0.7f;

                            velSc = 2f;
                            if (velMax == -1) velMax = 40;
                            break;
                        case 7:
                            if (!useLvCam && soloP) camSc.setZ(-60);
                            if (!useLvTime) timeSpd = 0.7f;

                            velSc = 1.5f;
                            if (velMax == -1) velMax = 30;
                            break;
                        case 8:
                            if (!useLvCam && soloP) camSc.setZ(-60);
                            if (!useLvTime) timeSpd = 0.7f;

                            velSc = 1.5f;
                            if (velMax == -1) velMax = 30;
                            break;
                        case 9:
                            if (!useLvCam && soloP) camSc.setZ(-15);
                            if (!useLvTime) timeSpd = 1f;

                            velSc = 0.4f;
                            if (velMax == -1) velMax = 10;
                            break;
                    }

                    // Cleared for every planet, whatever its type.
                    soloP = false;

                    int ptexture = Int32.Parse(thing[11]);

                    // A nonzero type overrides the stored texture with type minus one, so type 3
                    // uses texture 2. The "0#" format pads single digits, so texture 5 loads
                    // "Textures/Planets/05".
                    if (pTy > 0) ptexture = pTy - 1;

                    //find material for correct texture
                    Texture2D tex = (Texture2D)Resources.Load("Textures/Planets/" + ptexture.ToString("0#"), typeof(Texture2D));

                    //make a sphere cooler a sphere f o r f a c e
                    pScr.Controller = this;
                    // A pooled planet keeps its face sphere between loads, so the sphere is
                    // created only once. The half scale is applied after parenting, so the sphere
                    // stays half the planet's local size.
                    if (pScr.face == null)
                    {
                        Transform face = (Transform)Instantiate(sphere);
                        face.position = newObj.position;
                        face.parent = newObj;
                        pScr.face = face;
                        pScr.face.localScale = new Vector3(.5f, .5f, .5f);
                    }

                    //make the sphere load the new material
                    pScr.face.renderer.material.mainTexture = tex;

                    //set planet color
                    pScr.texture = ptexture;

                    // Picks atmosphere rim and glow colors by texture. A texture outside 0–8 keeps
                    // whatever colors the pooled materials already had.
                    switch (ptexture)
                    {
                        //color sets --------------------
                        case 0: //earth and blue
                            pScr.atmo.material.SetColor("_RimColor", new Color(0.222656250f, 0.476562500f, 0.734375000f, 0.410156250f));
                            pScr.glow.material.SetColor("_Color", new Color(0.769531250f, 0.480468750f, 0.214843750f, 0.667968750f));
                            pScr.glow.material.SetColor("_Highlight", new Color(0.996093750f, 0.269531250f, 0.0f, 0.562500000f));
                            break;
                        case 1: //pink and red
                            pScr.atmo.material.SetColor("_RimColor", new Color(0.222656250f, 0.476562500f, 0.734375000f, 0.410156250f));
                            pScr.glow.material.SetColor("_Color", new Color(0.906250000f, 0.488281250f, 0.738281250f, 0.468750000f));
                            pScr.glow.material.SetColor("_Highlight", new Color(0.476562500f, 0.355468750f, 0.453125000f, 0.550781250f));
                            break;
                        case 2: //pale blue and red (ocean)
                            pScr.atmo.material.SetColor("_RimColor", new Color(0.222656250f, 0.476562500f, 0.734375000f, 0.410156250f));
                            pScr.glow.material.SetColor("_Color", new Color(0.906250000f, 0.488281250f, 0.738281250f, 0.468750000f));
                            pScr.glow.material.SetColor("_Highlight", new Color(0.476562500f, 0.355468750f, 0.453125000f, 0.550781250f));
                            // The cloud layer is a child of the face, made once at 2.05 times the
                            // face's scale. Later loads only re-enable its renderer.
                            if (pScr.clouds == null)
                            {
                                Transform thecl = (Transform)Instantiate(clouds);
                                thecl.parent = pScr.face;
                                thecl.localPosition = Vector3.zero;
                                thecl.localScale = Vector3.one * 2.05f;
                                pScr.clouds = thecl;
                            }
                            else pScr.clouds.renderer.enabled = true;
                            break;
                        case 3: //green and blue
                            pScr.atmo.material.SetColor("_RimColor", new Color(0.226562500f, 0.449218750f, 0.996093750f, 0.550781250f));
                            pScr.glow.material.SetColor("_Color", new Color(0.339843750f, 0.828125000f, 0.183593750f, 0.468750000f));
                            pScr.glow.material.SetColor("_Highlight", new Color(0.609375000f, 0.796875000f, 0.359375000f, 0.550781250f));
                            break;
                        case 4: //blue and purple
                            pScr.atmo.material.SetColor("_RimColor", new Color(0.562500000f, 0.996093750f, 0.265625000f, 0.550781250f));
                            pScr.glow.material.SetColor("_Color", new Color(0.710937500f, 0.183593750f, 0.828125000f, 0.468750000f));
                            pScr.glow.material.SetColor("_Highlight", new Color(0.648437500f, 0.359375000f, 0.796875000f, 0.550781250f));
                            break;
                        case 5: //orange w/ ring
                            pScr.atmo.material.SetColor("_RimColor", new Color(0.804687500f, 0.582031250f, 0.921875000f, 0.410156250f));
                            pScr.glow.material.SetColor("_Color", new Color(0.695312500f, 0.652343750f, 0.285156250f, 0.359375000f));
                            pScr.glow.material.SetColor("_Highlight", new Color(0.996093750f, 0.738281250f, 0.066406250f, 0.335937500f));

                            // Instantiates a ring at the planet's centre, parents it to the
                            // planet, and records it in `myRing` and the `ringed` flag. This case
                            // has no existing-ring check.
                            Transform thering = (Transform)Instantiate(satRing);
                            thering.position = newObj.position;
                            thering.parent = newObj;
                            pScr.ringed = true;
                            pScr.myRing = thering;
                            break;
                        case 6: //purple w/ ring
                            pScr.atmo.material.SetColor("_RimColor", new Color(0.605468750f, 0.652343750f, 0.226562500f, 0.550781250f));
                            pScr.glow.material.SetColor("_Color", new Color(0.394531250f, 0.218750000f, 0.703125000f, 0.468750000f));
                            pScr.glow.material.SetColor("_Highlight", new Color(0.312500000f, 0.253906250f, 0.753906250f, 0.550781250f));

                            thering = (Transform)Instantiate(urRing);
                            thering.position = newObj.position;
                            thering.parent = newObj;
                            pScr.ringed = true;
                            pScr.myRing = thering;
                            break;
                        case 7: //ice
                            pScr.atmo.material.SetColor("_RimColor", new Color(0.750000000f, 0.359375000f, 0.996093750f, 0.550781250f));
                            pScr.glow.material.SetColor("_Color", new Color(0.156250000f, 0.214843750f, 0.789062500f, 0.468750000f));
                            pScr.glow.material.SetColor("_Highlight", new Color(0.312500000f, 0.484375000f, 0.886718750f, 0.550781250f));
                            break;
                        case 8: //asteroid field
                            pScr.atmo.material.SetColor("_RimColor", new Color(0.414062500f, 0.585937500f, 0.644531250f, 0.550781250f));
                            pScr.glow.material.SetColor("_Color", new Color(0.593750000f, 0.554687500f, 0.609375000f, 0.468750000f));
                            pScr.glow.material.SetColor("_Highlight", new Color(0.726562500f, 0.804687500f, 0.914062500f, 0.550781250f));
                            break;
                        //color sets --------------------
                    }

                    // Stored after the texture switch, with the raw type rather than the
                    // overridden texture.
                    pScr.pTy = pTy;

                    //set planet values
                    newObj.position = new Vector3(float.Parse(thing[1], CultureInfo.InvariantCulture), float.Parse(thing[2], CultureInfo.InvariantCulture), 0);
                    // Pooled objects may be returned kinematic. Clearing the flag before assigning
                    // velocity lets the physics engine move the planet once time resumes.
                    newObj.rigidbody.isKinematic = false;
                    // The Vector2 widens to the 3D velocity with z set to 0.
                    newObj.rigidbody.velocity = new Vector2(float.Parse(thing[3], CultureInfo.InvariantCulture), float.Parse(thing[4], CultureInfo.InvariantCulture));

                    newObj.rigidbody.mass = float.Parse(thing[5], CultureInfo.InvariantCulture);

                    pScr.goalMass = float.Parse(thing[10], CultureInfo.InvariantCulture);

                    // Uniform scale from field 6. fixGlow runs only after this scale is applied.
                    float theScale = float.Parse(thing[6], CultureInfo.InvariantCulture);
                    newObj.localScale = new Vector3(theScale, theScale, theScale);

                    pScr.fixGlow();

                    if (ignoreRot) pScr.rotationalV = 0;
                    else pScr.rotationalV = float.Parse(thing[7], CultureInfo.InvariantCulture);

                    pScr.cam = cam;
                    //0 for not selectable, 1 for selectable
                    pScr.selectable = Int32.Parse(thing[8]) == 1;
                    // Equals the row index, as kept by the counter above.
                    pScr.objId = objId;

                    // Captured after the face exists and before gRotate runs.
                    pScr.faceRot = pScr.face.rotation;

                    pScr.gRotate();

                    // Writes the adjusted name into the same array stored in `objects`, so the
                    // saved row carries it too.
                    thing[9] = uName(thing[9]);

                    newObj.name = thing[9];

                    // Only selectable planets join `selects`, in row order.
                    if (pScr.selectable) selects.Add(newObj.transform);

                    // The target starts at the spawn position.
                    pScr.target = newObj.position;

                    //in case the save file doesn't support statics
                    if (thing.Length < 14)
                    {
                        pScr.isStatic = !pScr.selectable;
                        thing = (string.Join(" ", thing) + (pScr.isStatic ? " 1" : " 0")).Split(" ".ToCharArray());
                        objectList[index] = thing;
                    }
                    else pScr.isStatic = (Int32.Parse(thing[13]) == 1);

                    //conj of vector arrow
                    Transform vArrow = newObj.FindChild("vArrow");
                    Transform shaft = vArrow.FindChild("shaft");

                    //find correct lossy scale
                    theScale = vArrow.lossyScale.x / newObj.lossyScale.x;
                    if (float.IsNaN(theScale)) theScale = 0.01f;
                    vArrow.localScale = new Vector3(theScale, theScale, theScale);

                    // The arrow is drawn only for a moving planet. Speed is scaled by 15/velMax,
                    // then mapped to shaft length. For example, velMax 30 and speed 4 give 2. With
                    // an arrow world scale of 0.1, mag is -0.5 + 20/10 = 1.5, so the shaft is at x
                    // -7.5 and the texture tiles RoundToInt(3.75) = 4 times.
                    if (newObj.rigidbody.velocity.magnitude > 0)
                    {
                        float theAngle = Mathf.Atan2(newObj.rigidbody.velocity.y, newObj.rigidbody.velocity.x) * Mathf.Rad2Deg;
                        Vector2 vel = (Vector2)newObj.rigidbody.velocity * (15f / velMax);
                        float mag = -0.5f + (vel.magnitude / vArrow.transform.lossyScale.x) / 10f;
                        shaft.localScale = new Vector3(mag, 1, 0.25f);
                        shaft.localPosition = new Vector3(-5 * mag, 0, 0);
                        shaft.renderer.material.mainTextureScale = new Vector2(Mathf.RoundToInt(mag * 2.5f), 1);
                        // Roughly a 90-degree turn about x. The arrow is then pushed out along
                        // local x by the scaled speed and finally swung about the planet's centre
                        // on z by the velocity angle. Swinging before the offset would point it
                        // the wrong way.
                        vArrow.transform.localRotation = new Quaternion(.7f, 0, 0, .7f);
                        vArrow.transform.localPosition = new Vector3(-.42f + vel.magnitude / newObj.transform.lossyScale.x, 0, 0);
                        vArrow.transform.RotateAround(newObj.transform.position, new Vector3(0, 0, 1), theAngle);
                    }
                    else
                    {
                        // A still planet hides both shaft and head.
                        shaft.renderer.enabled = false;
                        vArrow.renderer.enabled = false;
                    }
                }
                else if (Int32.Parse(thing[0]) == 1)
                {
                    //create moon
                    //do string parse
                    Transform newObj = oPool.getM();
                    // Moon row layout: 1–7 as for planets, 8 selectable flag, 9 name, 10 fuel, 11
                    // texture index, 12 goal weight.
                    MoonScript mScr = (MoonScript)newObj.gameObject.GetComponent(typeof(MoonScript));

                    newObj.position = new Vector3(float.Parse(thing[1], CultureInfo.InvariantCulture), float.Parse(thing[2], CultureInfo.InvariantCulture), 0);

                    //set values and stuff
                    newObj.rigidbody.isKinematic = false;
                    newObj.rigidbody.velocity = new Vector2(float.Parse(thing[3], CultureInfo.InvariantCulture), float.Parse(thing[4], CultureInfo.InvariantCulture));

                    newObj.rigidbody.mass = float.Parse(thing[5], CultureInfo.InvariantCulture);


                    mScr.goalWeight = float.Parse(thing[12], CultureInfo.InvariantCulture);
                    mScr.setR1(0, 0, 0);


                    float theScale = float.Parse(thing[6], CultureInfo.InvariantCulture);
                    newObj.localScale = new Vector3(theScale, theScale, theScale);
                    // The scale is kept as the moon's base radius.
                    mScr.baseR = theScale;

                    mScr.rotationalV = float.Parse(thing[7], CultureInfo.InvariantCulture);
                    mScr.Controller = this;
                    mScr.cam = cam;
                    //0 for not selectable, 1 for selectable
                    mScr.selectable = Int32.Parse(thing[8]) == 1;
                    mScr.objId = objId;

                    // The adjusted name is written back into the stored row, as for planets.
                    thing[9] = uName(thing[9]);

                    newObj.name = thing[9];

                    if (mScr.selectable) selects.Add(newObj.transform);

                    mScr.fuel = Int32.Parse(thing[10]);
                    mScr.target = newObj.position;

                    // Runs after the scale is set so the ring matches the moon's size.
                    mScr.reSizeRing();

                    //texture
                    int ptexture = Int32.Parse(thing[11]);

                    // Indexes `MTexs` directly, so field 11 must be a valid index into it.
                    // Otherwise this throws.
                    Texture2D tex = MTexs[ptexture];
                    mScr.sphere.renderer.material.mainTexture = tex;
                    mScr.texture = Int32.Parse(thing[11]);

                    //conj of vector arrow
                    Transform vArrow = newObj.FindChild("vArrow");
                    Transform shaft = vArrow.FindChild("shaft");

                    //find correct lossy scale
                    theScale = vArrow.lossyScale.x / newObj.localScale.x;
                    vArrow.localScale = new Vector3(theScale, theScale, theScale);

                    // The sphere's rotation is captured before gRotate runs.
                    mScr.baseRotS = mScr.sphere.rotation;
                    mScr.gRotate();

                    // With tool 0, selectable moons get red arrows. This happens even when the
                    // moon is still and its arrow ends up hidden.
                    if (tool == 0 && mScr.selectable)
                    {
                        vArrow.renderer.material.SetColor("_Color", new Color(1, 0, 0, 1));
                        shaft.renderer.material.SetColor("_Color", new Color(1, 0, 0, 1));
                    }

                    // In play mode with tool 0, a moving selectable moon shows a translucent copy
                    // from `vArrowT` and hides its own arrow head and shaft. `shaft` is re-pointed
                    // at the copy's shaft, so the length math below sizes the copy.
                    if (newObj.rigidbody.velocity.magnitude > 0)
                        if (tool == 0 && mScr.selectable && !edit)
                        {
                            //make dupe arrow for translucent highlight
                            Transform oldArrow = vArrow;
                            vArrow = (Transform)Instantiate(vArrowT);
                            shaft.renderer.enabled = false;
                            oldArrow.renderer.enabled = false;

                            shaft = vArrow.FindChild("shaft");

                            vArrow.position = oldArrow.position;
                            // The copy takes the original's world scale as its local scale while
                            // still unparented, so it matches on screen.
                            vArrow.localScale = oldArrow.lossyScale;

                            vArrow.renderer.material.SetColor("_Color", new Color(1, 0, 0, .4f));
                            shaft.renderer.material.SetColor("_Color", new Color(1, 0, 0, .4f));

                            //same thing as the one below but slightly differnt because of nature of vArrow
                            float theAngle = Mathf.Atan2(newObj.rigidbody.velocity.y, newObj.rigidbody.velocity.x) * Mathf.Rad2Deg;
                            Vector2 vel = (Vector2)newObj.rigidbody.velocity * (15f / velMax);
                            float mag = -0.5f + (vel.magnitude / oldArrow.transform.lossyScale.x) / 10f;
                            shaft.localScale = new Vector3(mag, 1, 0.25f);
                            shaft.localPosition = new Vector3(-5 * mag, 0, 0);
                            shaft.renderer.material.mainTextureScale = new Vector2(Mathf.RoundToInt(mag * 2.5f), 1);
                            // The original arrow is offset along local z first. The copy then
                            // takes its world position before being swung about the moon's centre,
                            // so these steps must stay in this order.
                            oldArrow.localPosition = new Vector3(0, 0, -(vel.magnitude / newObj.transform.lossyScale.x) + 0.44f);
                            vArrow.position = oldArrow.position;
                            vArrow.transform.RotateAround(newObj.transform.position, new Vector3(0, 0, 1), theAngle);

                            //parent shit
                            vArrow.parent = newObj;

                            // Kept on the moon as its translucent arrow.
                            mScr.tvarr = vArrow;
                        }
                        else
                        {
                            // Same length and angle math as the planet branch, applied to the
                            // moon's own arrow. The offset here runs along local z.
                            float theAngle = Mathf.Atan2(newObj.rigidbody.velocity.y, newObj.rigidbody.velocity.x) * Mathf.Rad2Deg;
                            Vector2 vel = (Vector2)newObj.rigidbody.velocity * (15f / velMax);
                            float mag = -0.5f + (vel.magnitude / vArrow.transform.lossyScale.x) / 10f;
                            shaft.localScale = new Vector3(mag, 1, 0.25f);
                            shaft.localPosition = new Vector3(-5 * mag, 0, 0);
                            shaft.renderer.material.mainTextureScale = new Vector2(Mathf.RoundToInt(mag * 2.5f), 1);
                            vArrow.transform.localPosition = new Vector3(0, 0, 0.44f - vel.magnitude / newObj.transform.lossyScale.x);
                            vArrow.transform.RotateAround(newObj.transform.position, new Vector3(0, 0, 1), theAngle);
                        }
                    else
                    {
                        // A still moon hides both parts of its arrow.
                        shaft.renderer.enabled = false;
                        vArrow.renderer.enabled = false;
                    }
                }
                else if (Int32.Parse(thing[0])==2)
                {
                    //do string parse
                    Transform newObj = null;
                    // Set only for the paired types 5 and 7, and null otherwise.
                    Transform exitingObj = null;

                    float ty = float.Parse(thing[1], CultureInfo.InvariantCulture);
                    // Field 1 holds the type in its integer part and a model digit in its tenths.
                    // For example, 1.3 gives type 1 and RoundToInt(13) % 10 = 3, so model 3. Model
                    // 0 picks a random model.
                    int type = Mathf.FloorToInt(ty);
                    float theScale = 0f;
                    int model = 0;

                    // Any type outside 0–7 leaves `newObj` null, and the first position assignment
                    // after this chain then throws.
                    if (type == 0)
                    {
                        newObj = oPool.getC(0);
                        model = Mathf.RoundToInt(ty * 10) % 10;

                        if (model > 0) ((CollectScript)newObj.GetComponent(typeof(CollectScript))).setModel(model);
                        else ((CollectScript)newObj.GetComponent(typeof(CollectScript))).randModel(); 
                    }
                    else if (type == 1)
                    {
                        newObj = oPool.getC(1);
                        model = Mathf.RoundToInt(ty * 10) % 10;

                        if (model > 0) ((CollectScript)newObj.GetComponent(typeof(CollectScript))).setModel(model);
                        else ((CollectScript)newObj.GetComponent(typeof(CollectScript))).randModel(); 
                    }
                    else if (type == 2)
                    {
                        newObj = oPool.getC(2);
                    }
                    else if (type == 3)
                    {
                        newObj = oPool.getC(3);
                    }
                    else if (type == 4)
                    {
                        newObj = oPool.getC(4);
                    }
                    else if (type == 5)
                    {
                        newObj = oPool.getC(5);
                        // Type 5 takes two pooled objects, an entry and an exit, and links them
                        // through their `exit` fields in both directions.
                        exitingObj = oPool.getC(5);

                        // A row under 12 fields keeps the exit position in fields 9–10 and has no
                        // scale. The second-last space is found and " 2" is inserted there, so "…
                        // name 3 4" becomes "… name 2 3 4". Scale 2 then sits at field 9 and the
                        // exit position at fields 10–11. The new scale is stored only, not applied
                        // in this pass.
                        if (thing.Length < 12)
                        {
                            exitingObj.position = new Vector3(float.Parse(thing[9], CultureInfo.InvariantCulture), float.Parse(thing[10], CultureInfo.InvariantCulture), 0);

                            string line = string.Join(" ", thing);

                            int loc = line.LastIndexOf(" ");
                            loc = line.LastIndexOf(" ",loc-1);
                            line = (line.Substring(0, loc) + " 2" + line.Substring(loc));

                            thing = line.Split(" ".ToCharArray());
                            objectList[index] = thing;
                        }
                        else
                        {
                            // Current layout: field 9 is the shared scale and fields 10–11 are the
                            // exit position. The scale is applied to both ends.
                            exitingObj.position = new Vector3(float.Parse(thing[10], CultureInfo.InvariantCulture), float.Parse(thing[11], CultureInfo.InvariantCulture), 0);
                            theScale = float.Parse(thing[9], CultureInfo.InvariantCulture);
                            exitingObj.localScale = new Vector3(theScale, theScale, theScale);
                            newObj.localScale = new Vector3(theScale, theScale, theScale);
                        }

                        CollectScript eScript = (CollectScript)exitingObj.gameObject.GetComponent(typeof(CollectScript));
                        // The exit is always static, shares type 5, and is flagged as an exit
                        // whose partner is the entry.
                        eScript.isStatic = true;
                        eScript.Controller = this;
                        eScript.cam = cam;
                        eScript.type = 5;
                        // Component.name sets the GameObject's name. This uses the raw field and
                        // is replaced further down once the name has been adjusted.
                        eScript.name = thing[8] + " Exit";
                        eScript.exit = newObj;
                        eScript.amExit = true;
                        eScript.target = exitingObj.position;

                        //fix vector arrow
                        Transform vArrow = exitingObj.FindChild("vArrow");
                        Transform shaft = vArrow.FindChild("shaft");

                        // The exit never shows a velocity arrow.
                        shaft.renderer.enabled = false;
                        vArrow.renderer.enabled = false;

                        // Divides the exit arrow's world scale by the entry's local scale.
                        theScale = vArrow.lossyScale.x / newObj.localScale.x;
                        vArrow.localScale = new Vector3(theScale, theScale, theScale);

                        ((CollectScript)newObj.gameObject.GetComponent(typeof(CollectScript))).exit = exitingObj;
                    }
                    else if (type == 6)
                    {
                        newObj = oPool.getC(6);
                    }
                    else if (type == 7)
                    {
                        //Trampoline :: listen fuckkkk okay ;-;
                        newObj = oPool.getC(7);
                        exitingObj = oPool.getC(7);
                        // Type 7 also pairs two pooled objects, here reading the second's position
                        // from fields 10–11.
                        exitingObj.position = new Vector3(float.Parse(thing[10], CultureInfo.InvariantCulture), float.Parse(thing[11], CultureInfo.InvariantCulture), 0);

                        //sorry for this
                        CollectScript eScript = (CollectScript)exitingObj.gameObject.GetComponent(typeof(CollectScript));
                        eScript.target = exitingObj.position;
                        eScript.isStatic = true;
                        eScript.Controller = this;
                        eScript.cam = cam;
                        eScript.type = 7;
                        eScript.name = thing[8] + " EPT";
                        eScript.exit = newObj;
                        eScript.amExit = true;

                        // Mass uses the same 1/10000 scaling as the entry.
                        exitingObj.rigidbody.mass = float.Parse(thing[6], CultureInfo.InvariantCulture) / 10000f;

                        theScale = float.Parse(thing[9], CultureInfo.InvariantCulture);
                        exitingObj.localScale = new Vector3(theScale, theScale, theScale);
                        newObj.localScale = new Vector3(theScale, theScale, theScale);

                        // A pooled second node may still carry a wall from an earlier load. It is
                        // destroyed so only the entry owns one.
                        if (eScript.dtthis != null) Destroy(eScript.dtthis.gameObject);

                        //oh god dis vArrow shit
                        Transform vArrow = exitingObj.FindChild("vArrow");
                        Transform shaft = vArrow.FindChild("shaft");

                        shaft.renderer.enabled = false;
                        vArrow.renderer.enabled = false;

                        ((CollectScript)newObj.gameObject.GetComponent(typeof(CollectScript))).exit = exitingObj;
                    }

                    // Common setup for every type. Fields 2–3 are position, 4–5 velocity, 6 mass
                    // divided by 10000 (so "25000" gives 2.5), 7 static flag and 8 name.
                    newObj.position = new Vector3(float.Parse(thing[2], CultureInfo.InvariantCulture), float.Parse(thing[3], CultureInfo.InvariantCulture), 0);
                    newObj.rigidbody.isKinematic = false;
                    newObj.rigidbody.velocity = new Vector2(float.Parse(thing[4], CultureInfo.InvariantCulture), float.Parse(thing[5], CultureInfo.InvariantCulture));
                    newObj.rigidbody.mass = float.Parse(thing[6], CultureInfo.InvariantCulture)/10000f;

                    CollectScript newObjCS2 = (CollectScript)newObj.gameObject.GetComponent(typeof(CollectScript));
                    // Static only when field 7 parses to exactly 1. The marker, if present, is
                    // updated to match.
                    newObjCS2.isStatic = float.Parse(thing[7], CultureInfo.InvariantCulture) == 1;
                    if (newObjCS2.staticMark != null) newObjCS2.staticMark.setS(newObjCS2.isStatic);

                    newObjCS2.Controller = this;
                    newObjCS2.objId = objId;
                    newObjCS2.cam = cam;
                    // The integer part of field 1 again, so a stored model digit does not leak
                    // into `type`.
                    newObjCS2.type = Mathf.FloorToInt(float.Parse(thing[1], CultureInfo.InvariantCulture));
                    newObjCS2.target = newObj.position;
                    thing[8] = uName(thing[8]);
                    newObj.name = thing[8];
                    // Renames the paired object from the adjusted name, with a suffix matching its
                    // kind.
                    if (exitingObj != null) exitingObj.name = thing[8] + (type == 7 ? " EPT" : " Exit");

                    // A float comparison, so fractional types such as 3.2 still count. A row under
                    // 10 fields gets " 2" appended as its scale, which is stored but not applied
                    // now. A stored scale of 0 becomes 2 both on the object and in the row.
                    if (ty < 4)
                    {
                        if (thing.Length < 10)
                        {
                            thing = (string.Join(" ", thing) + " 2").Split(" ".ToCharArray());
                            objectList[index] = thing;
                        }
                        else
                        {
                            theScale = float.Parse(thing[9], CultureInfo.InvariantCulture);
                            if (theScale == 0)
                            {
                                theScale = 2f;
                                thing[9] = theScale.ToString(CultureInfo.InvariantCulture);
                            }
                            newObj.transform.localScale = new Vector3(theScale, theScale, theScale);
                        }
                    }

                    // Exact float comparisons, so only the bare values 4 and 6 enter. A row such
                    // as 4.5 takes pool 4 above but skips this block.
                    if (ty == 4 || ty == 6)
                    {
                        //half planet entries
                        if (ty == 4 && newObjCS2.isStatic) newObjCS2.seff.effectNum = 34;
                        else if (ty == 4 && !newObjCS2.isStatic) newObjCS2.seff.effectNum = 4;

                        // Same upgrade as type 5. An old row's boost sits in fields 9–10, and " 2"
                        // is inserted before them as the scale, leaving boost in fields 10–11.
                        // Current rows read scale from 9 and boost from 10–11.
                        if (thing.Length < 12)
                        {
                            newObjCS2.boost = new Vector2(float.Parse(thing[9], CultureInfo.InvariantCulture), float.Parse(thing[10], CultureInfo.InvariantCulture));

                            string line = string.Join(" ", thing);

                            int loc = line.LastIndexOf(" ");
                            loc = line.LastIndexOf(" ",loc-1);

                            line = (line.Substring(0, loc) + " 2" + line.Substring(loc));

                            thing = line.Split(" ".ToCharArray());
                            objectList[index] = thing;
                        }
                        else
                        {
                            newObjCS2.boost = new Vector2(float.Parse(thing[10], CultureInfo.InvariantCulture), float.Parse(thing[11], CultureInfo.InvariantCulture));

                            theScale = float.Parse(thing[9], CultureInfo.InvariantCulture);
                            newObj.localScale = new Vector3(theScale, theScale, theScale);
                        }

                        // The boost direction in degrees. For example, boost (0, 1) gives 90.
                        float angle2 = Mathf.Atan2(newObjCS2.boost.y, newObjCS2.boost.x) * Mathf.Rad2Deg;
                        newObjCS2.rotMe(angle2);
                    }
                    else if (ty == 7)
                    {
                        // Marks this object as the entry of the pair.
                        newObjCS2.amExit = false;

                        // A pooled entry keeps its wall between loads. A new wall is made only
                        // when none exists. Otherwise the old wall's script is re-enabled and
                        // re-pointed at the current pair.
                        if (newObjCS2.dtthis == null)
                        {
                            Transform newWall = (Transform)Instantiate(deathWall);
                            newObjCS2.dtthis = newWall;
                            newWall.parent = newObj;
                            newWall.localScale = Vector3.one;

                            deathwallSc dtscr = (deathwallSc)newWall.GetComponentInChildren(typeof(deathwallSc));
                            dtscr.Controller = this;
                            dtscr.node1 = newObj;
                            dtscr.node2 = exitingObj;
                        }
                        else
                        {
                            deathwallSc dtscr = (deathwallSc)newObjCS2.dtthis.GetComponentInChildren(typeof(deathwallSc));
                            dtscr.enabled = true;
                            dtscr.Controller = this;
                            dtscr.node1 = newObj;
                            dtscr.node2 = exitingObj;
                        }

                        // Called after both nodes are assigned to the wall script.
                        newObjCS2.setWall();
                    }

                    // Runs after every scale change above, so the ring matches the final size.
                    newObjCS2.reSizeRing();

                    //conj of vector arrow
                    Transform vArrow2 = newObj.FindChild("vArrow");
                    Transform shaft2 = vArrow2.FindChild("shaft");

                    //find correct lossy scale
                    theScale = vArrow2.lossyScale.x / newObj.localScale.x;
                    vArrow2.localScale = new Vector3(theScale, theScale, theScale);

                    if (newObj.rigidbody.velocity.magnitude > 0)
                    {
                        float theAngle = Mathf.Atan2(newObj.rigidbody.velocity.y, newObj.rigidbody.velocity.x) * Mathf.Rad2Deg;

                        // For boost types, the arrow angle is taken relative to the boost angle
                        // plus 180. For example, velocity (0, 1) and boost (1, 0) give 90 - 180 =
                        // -90.
                        if (ty == 4 || ty == 6) theAngle -= Mathf.Atan2(newObjCS2.boost.y, newObjCS2.boost.x) * Mathf.Rad2Deg + 180;
                        if (ty == 4 && newObjCS2.isStatic) newObjCS2.seff.effectNum = 34;
                        else if (ty == 4 && !newObjCS2.isStatic) newObjCS2.seff.effectNum = 4;

                        Vector2 vel = (Vector2)newObj.rigidbody.velocity * (15f / velMax);
                        float mag = -0.5f + (vel.magnitude / vArrow2.transform.lossyScale.x) / 10f;
                        shaft2.localScale = new Vector3(mag, 1, 0.25f);
                        shaft2.localPosition = new Vector3(-5 * mag, 0, 0);
                        shaft2.renderer.material.mainTextureScale = new Vector2(Mathf.RoundToInt(mag * 2.5f), 1);
                        // Same length math as for planets, with a smaller base offset of -0.15.
                        vArrow2.transform.localPosition = new Vector3(-.15f + vel.magnitude / newObj.transform.lossyScale.x, 0, 0);
                        vArrow2.transform.RotateAround(newObj.transform.position, new Vector3(0, 0, 1), theAngle);
                    }
                    else
                    {
                        shaft2.renderer.enabled = false;
                        vArrow2.renderer.enabled = false;
                    }
                }
                else {
                    //weird shit! OMG!! WHOA
                    if (thing.Length < 13)
                    {
                        // Settings rows under 13 fields are padded with "-1" until the loop has
                        // added enough to reach 14 fields. A 10-field row gets 4 more. The padded
                        // array is not written back to `objects`.
                        string sstr = string.Join(" ",thing);
                        for (int i = thing.Length; i <= 13; i++)
                            sstr = sstr + " -1";
                        thing = sstr.Split(" ".ToCharArray());
                    }

                    //tool
                    tool = Int32.Parse(thing[1]);
                    if (tool > 0 && tool != 4 && tool != 9 && tool != 13 && tool != 12) fbar.show();
                        else fbar.hide();

                    ec.loadForTool(tool);

                    if (toolSel != null) toolSel.selectVal(tool);

                    curToolTex = (Texture2D)Resources.Load("Tools/" + tool.ToString(), typeof(Texture2D));
                    // `toolNames` is indexed by the tool, so the tool must be within its range.
                    // The icon is loaded from "Tools/<tool>".
                    top.setTool(curToolTex, toolNames[tool]);

                    //cameraView secondary camera thingy
                    if (thing[2].Length > 1)
                    {
                        string camve = thing[2].Substring(1, 1);
                        selectAll = Int32.Parse(camve) == 1;

                        camve = thing[2].Substring(0, 1);
                        staticCam = Int32.Parse(camve) == 1;
                    }
                    else
                    {
                        selectAll = Int32.Parse(thing[2]) == 1;
                        staticCam = true;
                    }

                    //time limit
                    timeLim = Int32.Parse(thing[3]);
                    // The raw text is kept alongside the parsed limit for the editor.
                    timeString = thing[3];

                    // All but the last character is the velocity max, and the last character is
                    // the fusion flag. For example, "251" gives `velMax` 25 with fusion on. A
                    // single character leaves `velMax` at the -1 sentinel, which planets read
                    // before this row could not fill and which becomes 20 at the end of this
                    // branch.
                    if (thing[4].Length > 1)
                    {
                        velMax = float.Parse(thing[4].Substring(0, thing[4].Length - 1), CultureInfo.InvariantCulture);
                        mFusion = Int32.Parse(thing[4].Substring(thing[4].Length - 1)) == 1;
                    }
                    else
                    {
                        velMax = -1;
                        mFusion = mFusion = Int32.Parse(thing[4]) == 1;
                    }

                    //set bg and stuff
                    string[] val = thing[5].Split(".".ToCharArray());

                    // The background texture is reloaded only when its number changes, using the
                    // same padded naming as planets.
                    if (bgTex != Int32.Parse(val[0]))
                    {
                        bgTex = Int32.Parse(val[0]);
                        Texture2D tex = (Texture2D)Resources.Load("Textures/BG/" + bgTex.ToString("0#"), typeof(Texture2D));
                        bgMat.SetTexture("_FrontTex", tex);
                    }

                    // An explicit music index is clamped to the last song in `songsN`. Without
                    // one, the current world is used, capped at 8. For example, "3.12" with 10
                    // songs gives track 9.
                    if (val.Length > 1)
                    {
                        musicT = Int32.Parse(val[1]);
                        if (musicT > songsN.Length - 1) musicT = songsN.Length - 1;
                    }
                    else
                    {
                        musicT = curWorld;
                        if (musicT > 8) musicT = 8;
                    }

                    val = thing[6].Split(",".ToCharArray());


                    // Two comma-separated parts set the global rotation and mark it for saving.
                    // Otherwise `setGR` gets a default, but `global_rotation` keeps its previous
                    // value.
                    if (val.Length > 1)
                    {
                        setGR = new Vector3(float.Parse(val[0], CultureInfo.InvariantCulture), float.Parse(val[1], CultureInfo.InvariantCulture), 0);
                        global_rotation = setGR;
                        saveRot = true;
                    }
                    else
                    {
                        setGR = new Vector3(0, 0, -1);
                        saveRot = false;
                    }

                    fuel = Int32.Parse(thing[7]);
                    // The level's fuel is also its maximum. The raw string is kept for the editor.
                    maxFuel = fuel;
                    fbar.setF(fuel);
                    fuelString = thing[7];

                    float setTime = float.Parse(thing[8], CultureInfo.InvariantCulture);
                    // Both branches store the speed and its text. A negative value only marks time
                    // as not pinned, which lets a later planet row's type replace it.
                    if (setTime < 0)
                    {
                        useLvTime = false;
                        timeScStr = thing[8];
                        timeSpd = setTime;
                    }
                    else
                    {
                        useLvTime = true;
                        timeSpd = setTime;
                        timeScStr = thing[8];
                    }

                    float setCam = float.Parse(thing[9], CultureInfo.InvariantCulture);
                    // A negative zoom means the default 30 is used and later planet types may
                    // change it. A pinned zoom sets depth and an orthographic size of zoom / -2.3,
                    // so 23 gives -10.
                    if (setCam < 0)
                    {
                        useLvCam = false;
                        camStr = "30";
                        camZoom = 30;
                        camSc.setZ(-30);
                    }
                    else
                    {
                        useLvCam = true;
                        camZoom = setCam;
                        camStr = thing[9];
                        camSc.setZ(-camZoom);
                        cam.orthographicSize = camZoom / -2.3f;
                    }

                    camSc.insta();

                    // Padded fields arrive as -1, giving id -1 and borders that fall back to 70.
                    if (thing.Length > 11)
                    {
                        id = Int32.Parse(thing[10]);
                        bordWidth = Int32.Parse(thing[11]);
                        bordHeight = Int32.Parse(thing[12]);

                        if (bordWidth < 0) bordWidth = 70;
                        if (bordHeight < 0) bordHeight = 70;

                        bwStr = bordWidth.ToString();
                        bhStr = bordHeight.ToString();
                    }
                    else
                    {
                        id = -1;
                        bordWidth = 70;
                        bordHeight = 70;
                        bwStr = "70";
                        bhStr = "70";
                    }

                    // Guarantees a usable limit, since the arrow math divides by `velMax`.
                    if (velMax == -1) velMax = 20;

                    // The sun's angles are cleared first, so rotations from earlier loads do not
                    // stack. It then turns by the negative global rotation in world space, plus
                    // 1.2 times its y about its own y.
                    sun.localEulerAngles = Vector3.zero;
                    sun.Rotate(-global_rotation, Space.World);
                    sun.Rotate(0, global_rotation.y * 1.2f, 0);
                }

                // One increment per parsed row, matching the blank-row increment above.
                objId++;
            }
        }

        if (timeSpd.ToString() == string.Empty)
        {
            timeSpd = -1;
            useLvCam = false;
            timeScStr = timeSpd.ToString();
        }

        // The editor's text fields are refreshed from the values in force after every row,
        // including any changes made by planet types.
        if (edit)
        {
            camStr = (-camSc.target.z).ToString();
            vmStr = velMax.ToString();
            timeScStr = timeSpd.ToString();
        }

        checkNP();

        //after all the objects are processed

        //reset last playtest bounds
        setBounds();

        //the primary camera and parent camera dance
        pb.switchMode(0);
        if (!selectAll)
        {
            selectMain();
            if (!staticCam)
            {
                camSc.targetPt(getSelected().position);
                cam.transform.position = camSc.target;
                camSc.focused = false;
            }
            else
            {
                camSc.targetPt(new Vector2(0, 0));
                cam.transform.position = camSc.target;
                camSc.focused = false;
            }
        }
        else
        {
            camSc.targetPt(new Vector2(0,0));
            cam.transform.position = camSc.target;
            camSc.focused = false;
        }

        // Textures are reloaded only when `endFace` differs from `oldEnd`.
        if (endFace != oldEnd) loadTexs();

        //start music
        if (curWorld >= 9 && musicT != oldMusic) 
        {
            startMusic(musicT);
            oldMusic = musicT;
        }

        gameMode = 0;

        //hide and show UI with dummy stuff
        if (!seenBriefing)
        {
            gameMode = -3;

            if (curWorld == 9) curLevel = 0;

            tutor.loadTut(curWorld, curLevel, brief, 0, false);

            seenBriefing = true;

            if (Passed.world == 10)
                StartCoroutine(Passed.loadNP());

            pb.switchMode(4);
        }

        //final load update
        if (tool == 0) {
        	yield return null;

        	ghostTraj();
        	reMaxGoal();
        }
        else {
        	yield return null;

        	reMaxGoal();
        }
        Debug.Log("Level Loaded");
        loading = false;
    }
}
