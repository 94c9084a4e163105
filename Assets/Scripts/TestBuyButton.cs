using UnityEngine;
using UnityEngine.Purchasing;

public class TestBuyButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void TestBuy()
    {
        ShopController.Instance.BuyItem("com.hamsters.herorush.coinspack_1");
    }
}
