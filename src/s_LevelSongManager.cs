/*
 * Plays the menu clip at start, then on each level-loaded event picks the clip whose start level
 * is the highest one not above the loaded level, and sends it to s_SoundScript only when that
 * choice differs from the last.
 */
using UnityEngine;

public class s_LevelSongManager : MonoBehaviour {

    public AudioClip menuSong;
    public AudioClip[] levelSongs;
    public int[] levelSongStartInLvl;

    public AudioClip currentSong;
    private int currentLevel;
    private int newSongNumber;
    private int previousLevel = -1;
    private int previousSongNumber = -1;

    // Start is called before the first frame update
    void Start() {

        currentSong = menuSong;

        PlaySong(menuSong);
    }

    void OnEnable() {
        s_LevelSelection.OnLevelLoaded += SetCurrentSong;

    }

    void OnDisable() {
        s_LevelSelection.OnLevelLoaded -= SetCurrentSong;
    }

    public void SetCurrentSong(int lvl) {

        currentLevel = lvl;

        // Level 0 and a repeat of the last level are ignored.
        if(currentLevel != previousLevel && currentLevel != 0) {

            previousLevel = currentLevel;

            SelectSong();
        }

    }

    public void PlaySong(AudioClip song) {
        s_SoundScript.instance.PlayMusic(song);

    }

    public void SelectSong() {

        int highestLevel = 0;

        //Find the appropiate song for the levle we have loaded
        for (int i = 0; i < levelSongStartInLvl.Length; i++) {

            // Keeps the largest start value not above the level, with ties going to the later
            // index; e.g. starts {1, 5, 9} and level 6 give song 1. If no entry matches, the
            // previous choice stays.
            if(currentLevel >= levelSongStartInLvl[i] && highestLevel <= levelSongStartInLvl[i]) {

                highestLevel = levelSongStartInLvl[i];
                newSongNumber = i;

            }

        }

        //Play the newly selected song, and remember it
        if(newSongNumber != previousSongNumber) {

            previousSongNumber = newSongNumber;
            currentSong = levelSongs[newSongNumber];
            PlaySong(currentSong);

        }

    }

}
