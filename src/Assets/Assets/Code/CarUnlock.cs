/*
 * Drives one shop entry for a car. SetValueCar shows its cost, wires its button and restores the
 * unlocked state from PlayerPrefs keyed by IDCar. Clicking an unlocked car selects it. Clicking a
 * locked one buys it when Coin exceeds Cost: coins are deducted, the unlock is saved and the car
 * is selected. The IClick owner's SetCarSelected shows the selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarUnlock : MonoBehaviour
{
    [SerializeField]
    private Image imgCarLock;
    [SerializeField]
    private Text txtCost;

    private IClick iClick;
    private Car myCar;
    private bool isUnlock;
    private Sprite sprVolang;

    public void SetValueCar(Car car, IClick click)
    {
        myCar = car;
        iClick = click;
        sprVolang = car.ImageVolang;
        txtCost.text = myCar.Cost.ToString();
        GetComponent<Button>().onClick.AddListener(() => {
            OnClickUnlockCar();
        });
        //# Check unlocked
        if (PlayerPrefs.GetInt(myCar.IDCar) != 0)
        {
            SetUnlock();
            //^ Set color for car selected
            if (GameDataMgr.CarSelect == myCar.IDCar)
            {
                // The selection marker is set 0.2 seconds later through Invoke by method name.
                Invoke("CallSetDot", 0.2f);
            }
        }
    }

    private void SetUnlock()
    {
        imgCarLock.sprite = myCar.ImageCar;
        imgCarLock.SetNativeSize();
        transform.GetChild(1).gameObject.SetActive(false);
        isUnlock = true;
    }
    private void OnClickUnlockCar()
    {
        if (isUnlock)
        {
            CallSetDot();
            GameDataMgr.CarSelect = myCar.IDCar;
        }
        else
        {
            //^ Check coin count
            if (GameDataMgr.Coin > myCar.Cost)
            {
                //^ Car Unlock
                SetUnlock();
                //^ Set color for car selected
                CallSetDot();
                // Reached only when Coin is strictly greater than Cost: with 500 coins a 500-cost
                // car stays locked, while with 501 the purchase leaves 1.
                GameDataMgr.Coin -= myCar.Cost;
                iClick.SetTextCurrentCoin();
                //^ Save id car unlock to Playerref
                PlayerPrefs.SetInt(myCar.IDCar, 1);
                //^ Set car selected
                GameDataMgr.CarSelect = myCar.IDCar;
            }
        }

    }

    private void CallSetDot()
    {
        iClick.SetCarSelected(myCar.ImageVolang, transform);
    }
}
