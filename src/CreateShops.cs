/*
 * Fills the shop labels from GLOBAL.item_shop, where each item holds indexed fields. Field 0 is
 * the price shown divided by 100, field 1 the struck-through old price, field 2 the coin amount
 * and field 3 the struck-through old coin amount. GLOBAL.numberShop 2 adds the old prices and the
 * discount info text. GLOBAL.numberShop 3 adds the old coin amounts and the chip sale info text.
 * Start calls SetTextShop once.
 */
using System;
using UnityEngine;

using TMPro;

public class CreateShops : MonoBehaviour
{

    public TextMeshPro CoinText1; //shop coin text
    public TextMeshPro CoinText2;
    public TextMeshPro CoinText3;
    public TextMeshPro CoinText4;
    public TextMeshPro CoinText5;

    public TextMeshPro PrevCoinText1; //shop coin text
    public TextMeshPro PrevCoinText2;
    public TextMeshPro PrevCoinText3;
    public TextMeshPro PrevCoinText4;
    public TextMeshPro PrevCoinText5;

    public TextMeshPro PriceText1; //price for shop
    public TextMeshPro PriceText2; //price for shop
    public TextMeshPro PriceText3; //price for shop
    public TextMeshPro PriceText4; //price for shop
    public TextMeshPro PriceText5; //price for shop

    public TextMeshPro PrevPriceText1; 
    public TextMeshPro PrevPriceText2;
    public TextMeshPro PrevPriceText3;
    public TextMeshPro PrevPriceText4;
    public TextMeshPro PrevPriceText5;

    //Use for discount sala and limit time sale popup
    public TextMeshPro DiscShopInfo;
    public TextMeshPro ChipSaleShopInfo;

    // Use this for initialization
    void Start()
    {
        SetTextShop();
    }


    // Update is called once per frame
    void Update()
    {

    }

    public void SetTextShop()
    {
        int i = 0;
        // Keys are copied in the dictionary's enumeration order, which decides which item fills
        // which label slot; the labels use only the first five.
        string[] arrItem_shop = new string[6];
        foreach (var key in GLOBAL.item_shop.Keys)
        {
            arrItem_shop[i] = key;
            i++;
        }
        i = 0;
        // Logs fields 0 to 3 of the first five items.
        for(i = 0;i < 4; i++)
        {
            for(int j = 0; j < 5; j++)
            {
                Debug.Log("Shop item: " + Convert.ToDouble(GLOBAL.item_shop[arrItem_shop[j]][i]));


            }
        }
        


        //Use for discount sale sale price
        PriceText1.text = "$" + Convert.ToDouble(GLOBAL.item_shop[arrItem_shop[0]][0] / 100.0);
        // Dividing by 100.0 yields a double, so 199 shows as "$1.99" and 500 as "$5" with no
        // trailing zeros.
        PriceText2.text = "$" + Convert.ToDouble(GLOBAL.item_shop[arrItem_shop[1]][0] / 100.0);
        PriceText3.text = "$" + Convert.ToDouble(GLOBAL.item_shop[arrItem_shop[2]][0] / 100.0);
        PriceText4.text = "$" + Convert.ToDouble(GLOBAL.item_shop[arrItem_shop[3]][0] / 100.0);
        PriceText5.text = "$" + Convert.ToDouble(GLOBAL.item_shop[arrItem_shop[4]][0] / 100.0);

        // The old price sits inside TextMeshPro strikethrough rich-text tags after a "SALE:"
        // prefix.
        if(GLOBAL.numberShop == 2)
        {
            //Use for discount sale old price
            PrevPriceText1.text = "SALE: " + "<s>" + ("$" + (Convert.ToDouble(GLOBAL.item_shop[arrItem_shop[0]][1])/ 100.0)) + "</s>";
            PrevPriceText2.text = "SALE: " + "<s>" + ("$" + (Convert.ToDouble(GLOBAL.item_shop[arrItem_shop[1]][1])/ 100.0)) + "</s>";
            PrevPriceText3.text = "SALE: " + "<s>" + ("$" + (Convert.ToDouble(GLOBAL.item_shop[arrItem_shop[2]][1])/ 100.0)) + "</s>";
            PrevPriceText4.text = "SALE: " + "<s>" + ("$" + (Convert.ToDouble(GLOBAL.item_shop[arrItem_shop[3]][1])/ 100.0)) + "</s>";
            PrevPriceText5.text = "SALE: " + "<s>" + ("$" + (Convert.ToDouble(GLOBAL.item_shop[arrItem_shop[4]][1])/ 100.0)) + "</s>";

            DiscShopInfo.text = GLOBAL.infoStringShop;
        }

        // Shop 2 shows the coin amount as raw text; any other shop groups digits, so 1500000
        // becomes "1,500,000" under a culture that uses commas.
        if(GLOBAL.numberShop == 2)
        {
            //Use for discount value
            CoinText1.text = (Convert.ToString((GLOBAL.item_shop[arrItem_shop[0]][2])));
            CoinText2.text = (Convert.ToString((GLOBAL.item_shop[arrItem_shop[1]][2])));
            CoinText3.text = (Convert.ToString((GLOBAL.item_shop[arrItem_shop[2]][2])));
            CoinText4.text = (Convert.ToString((GLOBAL.item_shop[arrItem_shop[3]][2])));
            CoinText5.text = (Convert.ToString((GLOBAL.item_shop[arrItem_shop[4]][2])));
        }
        else
        {
            //Use for discount value
            CoinText1.text = string.Format("{0:#,0}", (Convert.ToDouble(GLOBAL.item_shop[arrItem_shop[0]][2])));
            CoinText2.text = string.Format("{0:#,0}", (Convert.ToDouble(GLOBAL.item_shop[arrItem_shop[1]][2])));
            CoinText3.text = string.Format("{0:#,0}", (Convert.ToDouble(GLOBAL.item_shop[arrItem_shop[2]][2])));
            CoinText4.text = string.Format("{0:#,0}", (Convert.ToDouble(GLOBAL.item_shop[arrItem_shop[3]][2])));
            CoinText5.text = string.Format("{0:#,0}", (Convert.ToDouble(GLOBAL.item_shop[arrItem_shop[4]][2])));
        }



       // The old coin amount gets a K suffix inside strikethrough tags, so 50 shows as a
       // struck-through "50K".
       if(GLOBAL.numberShop == 3)
        {
            //Use for discount previous value
            PrevCoinText1.text ="<s>" + (Convert.ToDouble(GLOBAL.item_shop[arrItem_shop[0]][3])) + "K</s>";
            PrevCoinText2.text = "<s>" + (Convert.ToDouble(GLOBAL.item_shop[arrItem_shop[1]][3])) + "K</s>";
            PrevCoinText3.text = "<s>" + (Convert.ToDouble(GLOBAL.item_shop[arrItem_shop[2]][3])) + "K</s>";
            PrevCoinText4.text = "<s>" + (Convert.ToDouble(GLOBAL.item_shop[arrItem_shop[3]][3])) + "K</s>";
            PrevCoinText5.text = "<s>" + (Convert.ToDouble(GLOBAL.item_shop[arrItem_shop[4]][3])) + "K</s>";

            ChipSaleShopInfo.text = GLOBAL.infoStringShop;
        }
    }

}
