/*
 * Shows one purchase button for a food item, chosen by its buying type, and writes its price into
 * the price texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetUpFoodButton : MonoBehaviour {

    public GameObject[] foodButtons;
    public Text prices;
    public Text lockedFoodPrices;


    public void TurnOnButton(FoodShop.BuyingFoodType type)
    {
        // Ugasime sve pre nego sto upalimo trazeni...

        for (int i = 0; i < foodButtons.Length; i++)
        {
            // Every button is hidden first, so exactly one is left shown for the four known types
            // and none for any other.
            foodButtons[i].SetActive(false);
        }

        // Funkcija koja koja bira koji dugme upaliti...

        // 0 - diamond , 1 - video, 2 -locked food

        if (type == FoodShop.BuyingFoodType.Diamond)
        {
            foodButtons[0].SetActive(true);
        }
        else
            if (type == FoodShop.BuyingFoodType.Coin)
        {
            // Coin shares the first button with Diamond.
            foodButtons[0].SetActive(true);
        }
        else
            if (type == FoodShop.BuyingFoodType.Video)
        {
            foodButtons[1].SetActive(true);
        }
        else
            if (type == FoodShop.BuyingFoodType.Locked)
        {
            foodButtons[2].SetActive(true);
        }
    }

    public void ResetAllAmounts()
    {
        
    }

    public void SetAmount(int am)
    {

        
    }

    public void ResetAllPrices()
    {
        prices.text = "0";

        // lockedFoodPrices is optional; when it is unassigned, only the main price text changes.
        if (lockedFoodPrices != null)
        {
            lockedFoodPrices.text = "0";
        }
    }

    public void SetPrices(int price)
    {
        // Example: 120 shows "120" in both texts.
        prices.text = price.ToString();

        if (lockedFoodPrices != null)
        {
            lockedFoodPrices.text = price.ToString();
        }
    }
}
