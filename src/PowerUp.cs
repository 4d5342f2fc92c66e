/*
 * Places a collectible near a given point by percentage chance, spins it while active, hides it
 * past an x limit, and on trigger contact plays a sound, scores, spawns an effect and hides its
 * parent.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour {
    public Vector3 offset, rotationVelocity;
    public float recycleOffset, spawnChance;
    public GameObject collectEffect;

    private Transform mTransform;
    
    private void Start() {
        mTransform = transform;
    }

    public void spawnIfAvailable(Vector3 pos) {
        // spawnChance is a percentage: 30 spawns only when the roll is below 30, and an already
        // active one is never moved.
        if (gameObject.activeSelf || spawnChance <= Random.Range(0.0f, 100.0f))
            return;

        // update the power-up position.
        mTransform.localPosition = pos + offset;
        gameObject.SetActive(true);
    }

    private void Update() {
        if (mTransform.localPosition.x + recycleOffset < 10.0f) {
            gameObject.SetActive(false);
            return;
        }

        mTransform.Rotate(rotationVelocity * Time.deltaTime);
    }
    
    private void OnTriggerEnter() {
        AudioManager.instance.PlaySoundEffect(SoundEffects.collect);
        GamePlayManager.Instance.GameScore.OnCollected();
        GameObject effect = Instantiate(collectEffect, mTransform.position, Quaternion.identity);
        mTransform.parent.gameObject.SetActive(false);
    }
}
