using UnityEngine;

//a sprite effect (the "time up" banner, the menu sparkle): everything it does is effectSc's
[System.Serializable]
public class LaserScript : effectSc {
}
