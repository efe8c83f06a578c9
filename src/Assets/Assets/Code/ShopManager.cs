/*
 * Sets up the car shop and serves as the IClick target for its entries. On first launch Start
 * unlocks and selects the first car and grants 2000 coins. It then instantiates one CarUnlock
 * entry per car, and the entries call back to move the selection dot and refresh the coin text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour, IClick
{
    [SerializeField]
    public List<Car> ListCar;
    [SerializeField]
    private GameObject objCarPref;
    [SerializeField]
    private Transform carContainer;
    [SerializeField]
    private Transform dotSelected;
    [SerializeField]
    private Image imgCarSelected;
    [SerializeField]
    private Text txtCurrentCoin;

    // Use this for initialization
    private void Start()
    {
        if (GameDataMgr.FirstLaunchGame)
        {
            // Requires ListCar to contain at least one car.
            PlayerPrefs.SetInt(ListCar[0].IDCar, 1);
            GameDataMgr.CarSelect = ListCar[0].IDCar;
            GameDataMgr.Coin = 2000;
            GameDataMgr.FirstLaunchGame = false;
        }
        SetTextCurrentCoin();
        for (int i = 0; i < ListCar.Count; i++)
        {
            GameObject carPref = Instantiate(objCarPref, carContainer);
            // Forces unit scale on each new entry after it is parented into the container.
            carPref.transform.localScale = Vector3.one;
            carPref.GetComponent<CarUnlock>().SetValueCar(ListCar[i], this);
        }
    }

    public void SetCarSelected(Sprite sprite, Transform parent)
    {
        dotSelected.SetParent(parent);
        // Moves the single selection dot under the chosen entry, 100 units below its pivot, and
        // shows that car's steering wheel sprite.
        dotSelected.localPosition = new Vector3(0f, -100f, 0f);
        imgCarSelected.sprite = sprite;
        imgCarSelected.SetNativeSize();
    }

    public void SetTextCurrentCoin()
    {
        txtCurrentCoin.text = GameDataMgr.Coin.ToString();
    }
}

[System.Serializable]
public class Car
{
    public Sprite ImageCar;
    public Sprite ImageVolang;
    public int Cost;
    public string IDCar;
}
