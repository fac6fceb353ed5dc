using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore
{
    /// <summary>
    /// Money (kept in PlayerPrefs), info messages, the win screen and scene-wide references.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        private static GameManager instance;
        public static GameManager Instance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<GameManager>();
                return instance;
            }
        }

        private const string MoneyKey = "money";

        /// <summary>
        /// The book (folder) the balance sheets are read from.
        /// </summary>
        public static string balanceSheetId = "Balance";

        public int standartReward;
        public int paidVersionStartMoney;
        public Transform mapMarksContainer;

        public Text moneyText;
        public Text infoText;
        public float infoShowTime = 3f;
        public GameObject winScreen;

        private Coroutine infoCoroutine;

        public int Money
        {
            get { return PlayerPrefs.GetInt(MoneyKey); }
            private set
            {
                PlayerPrefs.SetInt(MoneyKey, value);
                moneyText.text = value.ToString();
            }
        }

        void Start()
        {
            moneyText.text = Money.ToString();
            if (CloudHelper.Instance != null)
            {
                CloudHelper.Instance.LoadData();
            }
        }

        /// <summary>
        /// Pays the price and returns true when there is enough money; otherwise nothing changes.
        /// </summary>
        public bool Buy(int price)
        {
            if (Money < price) return false;
            Money -= price;
            return true;
        }

        public void AddMoney(int count)
        {
            Money += count;
        }

        /// <summary>
        /// Shows the text for infoShowTime seconds; a new text replaces the shown one.
        /// </summary>
        public void ShowInfo(string text)
        {
            infoText.text = text;
            infoText.gameObject.SetActive(true);
            if (infoCoroutine != null) StopCoroutine(infoCoroutine);
            infoCoroutine = StartCoroutine(HideInfo());
        }

        private IEnumerator HideInfo()
        {
            yield return new WaitForSeconds(infoShowTime);
            infoText.gameObject.SetActive(false);
            infoCoroutine = null;
        }

        public void Win()
        {
            winScreen.SetActive(true);
        }
    }
}
