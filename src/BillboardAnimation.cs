/*
 * Keeps a sprite upright while turning it to the main camera's yaw, and loops through fireSprites
 * once every cycleDuration seconds.
 */
using UnityEngine;

public class BillboardAnimation : MonoBehaviour {
    /*** Variable ***/
        Transform camTrans;

        public Sprite[] fireSprites;
        int fireIndex;
        public float cycleDuration;
        float spriteDuration;
        SpriteRenderer spriteR;
        float spriteTimer;

    /*** Built-ins ***/
        void Start() {
            camTrans = Camera.main.transform;
            spriteR = transform.GetComponent<SpriteRenderer>();
        }
        
        void Update() {
            transform.eulerAngles = new Vector3(0, camTrans.eulerAngles.y, 0);
            UpdateSprite();
        }
    /*** User-defined ***/
        void UpdateSprite() {
            spriteTimer += Time.deltaTime;
            if (spriteTimer >= cycleDuration) {
                fireIndex = 0;
                spriteTimer = 0f;
            }
            else {
                // The index is the elapsed fraction of the cycle scaled to the sprite count: with
                // cycleDuration 1, four sprites and spriteTimer 0.6, floor(2.4) gives sprite 2.
                // spriteTimer is below cycleDuration here, so the index stays under the array
                // length.
                fireIndex = Mathf.FloorToInt(
                    (spriteTimer / cycleDuration) * fireSprites.Length
                );
            }

            spriteR.sprite = fireSprites[fireIndex];
        }

}
