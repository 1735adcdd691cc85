/*
 * Loads the cat's eating animation and its hat animation frames for the player's chosen skins when
 * the scene starts. The skin indexes from GameManager are shifted by one to form asset names. Each
 * change method fills fifteen animation frames from prefabs found by name, replaying later frames
 * so the end of the animation repeats. A hat value of zero or -1 hides the hat image instead of
 * loading frames.
 */
using UnityEngine;
using UnityEngine.UI;

public class CatAnima : MonoBehaviour
{
    public UGUISpriteAnimation usa;
    public UGUISpriteAnimation hatUsa;
    // Start is called before the first frame update
    void Start()
    {
        // Adding one turns the stored index into the number used in asset names; for example, skin
        // 0 loads eat1_01 to eat1_07. A stored accessory index of -1 becomes 0, which ChangeHat
        // treats as no hat.
        var skinId = GameManager.instance.CurrentSkin + 1;
        var hatSkinId = GameManager.instance.CurrentAccessoriesSkin + 1;
        ChangeCat(skinId);
        ChangeHat(hatSkinId);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void ChangeCat(int skinId)
    {
        // Fetched again on every call, overwriting the inspector reference. The frame array must
        // already hold at least fifteen slots.
        usa = GetComponent<UGUISpriteAnimation>();
        // Each frame is the sprite of a prefab loaded by name, so every eat{skinId}_01 to _07
        // prefab must exist and carry a SpriteRenderer.
        usa.SpriteFrames[0] = GameManager.instance.LoadPrefab("eat" + skinId + "_01").GetComponent<SpriteRenderer>().sprite;
        usa.SpriteFrames[1] = GameManager.instance.LoadPrefab("eat" + skinId + "_02").GetComponent<SpriteRenderer>().sprite;
        usa.SpriteFrames[2] = GameManager.instance.LoadPrefab("eat" + skinId + "_03").GetComponent<SpriteRenderer>().sprite;
        usa.SpriteFrames[3] = GameManager.instance.LoadPrefab("eat" + skinId + "_04").GetComponent<SpriteRenderer>().sprite;
        usa.SpriteFrames[4] = GameManager.instance.LoadPrefab("eat" + skinId + "_05").GetComponent<SpriteRenderer>().sprite;
        usa.SpriteFrames[5] = GameManager.instance.LoadPrefab("eat" + skinId + "_06").GetComponent<SpriteRenderer>().sprite;
        usa.SpriteFrames[6] = GameManager.instance.LoadPrefab("eat" + skinId + "_07").GetComponent<SpriteRenderer>().sprite;

        // Frames 7 to 14 repeat parts 04 to 07 twice, giving the order 01 to 07, 04 to 07, 04 to
        // 07, so the chewing part plays three times per cycle.
        usa.SpriteFrames[7] = GameManager.instance.LoadPrefab("eat" + skinId + "_04").GetComponent<SpriteRenderer>().sprite;
        usa.SpriteFrames[8] = GameManager.instance.LoadPrefab("eat" + skinId + "_05").GetComponent<SpriteRenderer>().sprite;
        usa.SpriteFrames[9] = GameManager.instance.LoadPrefab("eat" + skinId + "_06").GetComponent<SpriteRenderer>().sprite;
        usa.SpriteFrames[10] = GameManager.instance.LoadPrefab("eat" + skinId + "_07").GetComponent<SpriteRenderer>().sprite;

        usa.SpriteFrames[11] = GameManager.instance.LoadPrefab("eat" + skinId + "_04").GetComponent<SpriteRenderer>().sprite;
        usa.SpriteFrames[12] = GameManager.instance.LoadPrefab("eat" + skinId + "_05").GetComponent<SpriteRenderer>().sprite;
        usa.SpriteFrames[13] = GameManager.instance.LoadPrefab("eat" + skinId + "_06").GetComponent<SpriteRenderer>().sprite;
        usa.SpriteFrames[14] = GameManager.instance.LoadPrefab("eat" + skinId + "_07").GetComponent<SpriteRenderer>().sprite;
    }
    public void ChangeHat(int CurrentAccessoriesSkin)
    {
        // Requires a child named Hat with a UGUISpriteAnimation. Its Image is re-enabled first so
        // that a real hat shows again after an earlier call hid it.
        hatUsa = transform.Find("Hat").GetComponent<UGUISpriteAnimation>();
        hatUsa.gameObject.GetComponent<Image>().enabled = true;
        // Zero or -1 means no accessory: the hat image stays hidden and the existing frames are
        // left as they were.
        if (CurrentAccessoriesSkin == -1 || hatUsa == null || CurrentAccessoriesSkin == 0)
        {
            hatUsa.gameObject.GetComponent<Image>().enabled = false;
            return;
        }
        // The hat sequence holds part 01 for three frames, then plays 02 to 05 three times,
        // matching the fifteen eating frames one for one.
        hatUsa.SpriteFrames[0] = GameManager.instance.LoadPrefab("hat"+ CurrentAccessoriesSkin + "_" + "01").GetComponent<SpriteRenderer>().sprite;
        hatUsa.SpriteFrames[1] = GameManager.instance.LoadPrefab("hat" + CurrentAccessoriesSkin + "_" + "01").GetComponent<SpriteRenderer>().sprite;
        hatUsa.SpriteFrames[2] = GameManager.instance.LoadPrefab("hat" + CurrentAccessoriesSkin + "_" + "01").GetComponent<SpriteRenderer>().sprite;
        hatUsa.SpriteFrames[3] = GameManager.instance.LoadPrefab("hat" + CurrentAccessoriesSkin + "_" + "02").GetComponent<SpriteRenderer>().sprite;
        hatUsa.SpriteFrames[4] = GameManager.instance.LoadPrefab("hat" + CurrentAccessoriesSkin + "_" + "03").GetComponent<SpriteRenderer>().sprite;
        hatUsa.SpriteFrames[5] = GameManager.instance.LoadPrefab("hat" + CurrentAccessoriesSkin + "_" + "04").GetComponent<SpriteRenderer>().sprite;
        hatUsa.SpriteFrames[6] = GameManager.instance.LoadPrefab("hat" + CurrentAccessoriesSkin + "_" + "05").GetComponent<SpriteRenderer>().sprite;

        hatUsa.SpriteFrames[7] = GameManager.instance.LoadPrefab("hat" + CurrentAccessoriesSkin + "_" + "02").GetComponent<SpriteRenderer>().sprite;
        hatUsa.SpriteFrames[8] = GameManager.instance.LoadPrefab("hat" + CurrentAccessoriesSkin + "_" + "03").GetComponent<SpriteRenderer>().sprite;
        hatUsa.SpriteFrames[9] = GameManager.instance.LoadPrefab("hat" + CurrentAccessoriesSkin + "_" + "04").GetComponent<SpriteRenderer>().sprite;
        hatUsa.SpriteFrames[10] = GameManager.instance.LoadPrefab("hat" + CurrentAccessoriesSkin + "_" + "05").GetComponent<SpriteRenderer>().sprite;

        hatUsa.SpriteFrames[11] = GameManager.instance.LoadPrefab("hat" + CurrentAccessoriesSkin + "_" + "02").GetComponent<SpriteRenderer>().sprite;
        hatUsa.SpriteFrames[12] = GameManager.instance.LoadPrefab("hat" + CurrentAccessoriesSkin + "_" + "03").GetComponent<SpriteRenderer>().sprite;
        hatUsa.SpriteFrames[13] = GameManager.instance.LoadPrefab("hat" + CurrentAccessoriesSkin + "_" + "04").GetComponent<SpriteRenderer>().sprite;
        hatUsa.SpriteFrames[14] = GameManager.instance.LoadPrefab("hat" + CurrentAccessoriesSkin + "_" + "05").GetComponent<SpriteRenderer>().sprite;
    }
}
