/*
 * Builds a 30-slot level-select grid for one chapter, then shifts the grid so the current level's
 * row comes into view. Start makes one slot per level, marks it unlocked or locked against the
 * GameData reached level, draws its number with digit sprites, fills in earned stars through
 * updateStar, and finally calls scrollTo. All progress is read from the GameData singleton, which
 * must exist before Start runs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class LevelContent : MonoBehaviour
{
    /// <summary>
    /// Chapter n covers levels (n-1)*30 through n*30-1, so chapter 2 holds levels 30 to 59.
    /// </summary>
    public int chapter;
    public GameObject shopCarPrefab;

    /// <summary>
    /// Indexed by digit value, so the loaded set needs at least ten sprites in digit order.
    /// </summary>
    Sprite[] sprites;

    // Use this for initialization
    void Start()
    {
        sprites = Resources.LoadAll<Sprite>("ui/shuzi");
        if (shopCarPrefab != null)
        {
            for (int i = 0; i < 30; i++)
            {
                // Three columns 235 apart centred on x=0, rows 220 apart going down from y=1010;
                // for i=4 that is column 1, row 1, giving (0, 790).
                Vector2 pos = new Vector2(235 * (i % 3) - 235, 1010 - (i / 3) * 220);

                GameObject item = Instantiate(shopCarPrefab, pos, Quaternion.identity);
                item.transform.SetParent(transform, false);
                int level = (chapter - 1) * 30 + i;
                Text text = item.transform.Find("index").GetComponent<Text>();
                text.text = level.ToString();
                // Levels up to and including the reached level are unlocked; the text label shows
                // the zero-based level while the digit sprites show level+1.
                if (level <= GameData.Instance.Level)
                {
                    Image img = item.transform.Find("bg").GetComponent<Image>();
                    Sprite sp = Resources.Load("ui/guanka1", typeof(Sprite)) as Sprite;
                    img.sprite = sp;
                    // The ones digit goes to index0, tens to index1 and hundreds to index2; for
                    // level 56 the shown number is 57, so wrap2 gets sprites 7 and 5.
                    if ((level + 1) < 10)
                    {
                        item.transform.Find("wrap1").gameObject.SetActive(true);
                        Image img1 = item.transform.Find("wrap1").Find("index0").GetComponent<Image>();
                        img1.sprite = sprites[(level + 1)];
                    }
                    else if ((level + 1) < 100)
                    {
                        item.transform.Find("wrap2").gameObject.SetActive(true);
                        Image img1 = item.transform.Find("wrap2").Find("index0").GetComponent<Image>();
                        img1.sprite = sprites[(level + 1) % 10];
                        img1 = item.transform.Find("wrap2").Find("index1").GetComponent<Image>();
                        img1.sprite = sprites[(level + 1) / 10];
                    }
                    else
                    {
                        item.transform.Find("wrap3").gameObject.SetActive(true);
                        Image img1 = item.transform.Find("wrap3").Find("index0").GetComponent<Image>();
                        img1.sprite = sprites[(level + 1) % 10];
                        img1 = item.transform.Find("wrap3").Find("index1").GetComponent<Image>();
                        img1.sprite = sprites[((level + 1) / 10) % 10];
                        img1 = item.transform.Find("wrap3").Find("index2").GetComponent<Image>();
                        img1.sprite = sprites[((level + 1) / 100)];

                    }
                    // A count of zero, or any count above three, leaves the star images as the
                    // prefab sets them.
                    if (GameData.Instance.getLevelStar(level) == 0)
                    {
                    }
                    else if (GameData.Instance.getLevelStar(level) == 1)
                    {
                        updateStar(item, "star1");
                    }
                    else if (GameData.Instance.getLevelStar(level) == 2)
                    {
                        updateStar(item, "star1");
                        updateStar(item, "star2");
                    }
                    else if (GameData.Instance.getLevelStar(level) == 3)
                    {
                        updateStar(item, "star1");
                        updateStar(item, "star2");
                        updateStar(item, "star3");
                    }

                }
                else
                {
                    Image img = item.transform.Find("bg").GetComponent<Image>();
                    Sprite sp = Resources.Load("ui/guanka2", typeof(Sprite)) as Sprite;
                    img.sprite = sp;
                    item.transform.Find("star1").gameObject.SetActive(false);
                    item.transform.Find("star2").gameObject.SetActive(false);
                    item.transform.Find("star3").gameObject.SetActive(false);
                }
            }
            scrollTo();
        }
    }
    public void scrollTo()
    {
        // Acts only when the current level belongs to this chapter; for chapter 2 and curLevel 37,
        // index is 7 and row 2, so screen y 740 is converted to world space and added to the
        // grid's y.
        if (GameData.Instance.curLevel >= ((chapter - 1) * 30) && GameData.Instance.curLevel < (chapter * 30))
        {
            Vector3 curPosition = transform.position;
            int index = GameData.Instance.curLevel - ((chapter - 1) * 30);
            Vector3 newPosition = Camera.main.ScreenToWorldPoint(new Vector3(0, 220 * (index / 3) + 300, 100));
            curPosition.y = curPosition.y + newPosition.y;
            transform.position = curPosition;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// tag is used as a child name for Find, not as a Unity tag, and the sprite is loaded again on
    /// every call.
    /// </summary>
    public void updateStar(GameObject go, string tag)
    {
        Image img = go.transform.Find(tag).GetComponent<Image>();
        Sprite sp = Resources.Load("ui/xing1", typeof(Sprite)) as Sprite;

        img.sprite = sp;
    }

    public void closeBallList()
    {
    }

	 public void showInterstitial3(){
		 // Calls a static Java method through Unity's Java bridge, so this only works in an
		 // Android build.
		 AndroidJavaClass jc = new AndroidJavaClass("com.minigame.rhythmmaster.vivo.UnityPlayerActivity");
		jc.CallStatic("showUnclockInterstitialAd");
	}
}
