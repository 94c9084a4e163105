/*
 * A list row holding two resource cards: row Index n shows packs 2n and 2n+1. They come from the
 * shop controller as gold packs when CardType is 1, or crystal packs when CardType is 2, and any
 * other type leaves the row untouched. Prices come from the Bazaar store's lookup in a Bazaar
 * build and from the product otherwise. Any exception while filling the row is sent to the server
 * as an error log naming the first pack index.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourcePanel : ListMember
{
    public ResourceCard Card1;
    public ResourceCard Card2;
    public int CardType;

    public override void UpdateInfo()
    {
        // Example: Index 2 gives id 4, so Card1 shows pack 4 and Card2 shows pack 5.
        int id = Index * 2;

        if (CardType == 1)
        {
            try
            {
                ProductVO Resource = ShopController.Instance.GetGoldPackByIndex(id);
                if (Resource != null)
                {
                    
					// Gold shown is the larger of the pack's fixed gold and its hourly tax times
					// MainController.TaxesPerHourBest, truncated to int. For example, a tax of 3
					// per hour times 100 gives 300, which beats a fixed gold of 250.
					float taxOfHour = Resource.GoldTaxHour * MainController.TaxesPerHourBest;
                    int goldAmount = Resource.gold;
                    
                    if(taxOfHour > Resource.gold)
					{
						goldAmount = (int)taxOfHour;
					}else
					{
						goldAmount = Resource.gold;
					}
					
                    
					// When pack id is missing, Card1 is left with whatever it showed before; only
					// Card2 gets hidden.
					Card1.SetPrices(goldAmount , 0, InAppStoreBazaar.Instance.isBazaarBuild? InAppStoreBazaar.Instance.priceByID(Resource.packageName): Resource.price , Resource.currency);
                    Card1.SetPackKey(Resource.packageName);
                }

                // Card2 is hidden when the row has no second pack.
                Resource = ShopController.Instance.GetGoldPackByIndex(id+1);
                Card2.gameObject.SetActive(Resource != null);
                if (Resource != null)
                {
                	
					// Same larger-of rule as the first card.
					float taxOfHour = Resource.GoldTaxHour * MainController.TaxesPerHourBest;
                    int goldAmount = Resource.gold;
                    
                    if(taxOfHour > Resource.gold)
					{
						goldAmount = (int)taxOfHour;
					}else
					{
						goldAmount = Resource.gold;
					}
					
                    
					Card2.SetPrices(goldAmount, 0, InAppStoreBazaar.Instance.isBazaarBuild? InAppStoreBazaar.Instance.priceByID(Resource.packageName): Resource.price , Resource.currency);
                    Card2.SetPackKey(Resource.packageName);
                }
            }
            catch (System.Exception)
            {
                ServerController.Instance.SendLog((int)LogType.Error, "Exception in gold pack loading" + id, false);
            }
        }
        else if(CardType == 2)
        {
            try
            {
                ProductVO Resource = ShopController.Instance.GetCrystalPackByIndex(id);
                
				// Crystal packs show the gem count directly, with no tax adjustment.
				if (Resource != null)
				{
					Card1.SetPrices(Resource.gems, 0, InAppStoreBazaar.Instance.isBazaarBuild? InAppStoreBazaar.Instance.priceByID(Resource.packageName): Resource.price, Resource.currency);
				    Card1.SetPackKey(Resource.packageName);
				}
                Resource = ShopController.Instance.GetCrystalPackByIndex(id+1);
                Card2.gameObject.SetActive(Resource != null);
                
				if (Resource != null)
                {
					Card2.SetPrices(Resource.gems, 0,  InAppStoreBazaar.Instance.isBazaarBuild? InAppStoreBazaar.Instance.priceByID(Resource.packageName) : Resource.price , Resource.currency);
                    Card2.SetPackKey(Resource.packageName);
                }
            }
            catch (System.Exception)
            {
                ServerController.Instance.SendLog((int)LogType.Error, "Exception in crystal pack loading" + id, false);
            }
        }
    }

    public override void SetType(int i)
    {
    }
}
