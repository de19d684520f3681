/*
 * End-of-level effect: closing it hides its parent object and sends the success window back to the
 * level view, and it can also play the reward sound.
 */
using UnityEngine;

public class LevelClearEffect : MonoBehaviour {

    [SerializeField]
    private GameObject sSuccessWindow;

	// Use this for initialization
    private void Start() {
        
    }

    public void LevelClearEffectOff() {
        gameObject.transform.parent.gameObject.SetActive(false);
        sSuccessWindow.GetComponent<SuccessWindow>().GoLevelView();
    }

    public void PlayRewardEffectSound() {
        SoundManager.Instance.Play_Reward_Effect_Sound();
    }

    // Update is called once per frame
    private void Update()
    {
        
    }
}
