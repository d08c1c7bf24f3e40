/*
 * Declares only an enum of ways to buy food, plus a locked state.
 */
using UnityEngine;

public class FoodShop : MonoBehaviour {

    public enum BuyingFoodType { Diamond, Coin, Video, Locked }
}
