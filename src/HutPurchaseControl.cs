/*
 * Base controller for a purchase panel. Awake finds the view and maps each resource counter by its
 * resource name. OnEnable and OnDisable attach TryToBuy to the view's buy event and detach it
 * again. A subclass assigns modelHP and then calls SetPrice to show the cost. On a click, TryToBuy
 * asks ResourcesControl to take the whole price. It then runs the model's purchaseResult, or plays
 * an error sound and shows the view's error message.
 */
using System.Collections.Generic;
using UnityEngine;

    /// <summary>
    /// Run after a purchase has been paid for.
    /// </summary>
    public delegate void HutPurchaseResult();

public class HutPurchaseControl : MonoBehaviour {
    protected HutPurchaseModel modelHP;

    private HutPurchaseView viewHP;

    public ResourceCounterControl[] resourceCounters;
    Dictionary<ResourceName, ResourceCounterControl> resCountersDic = new Dictionary<ResourceName, ResourceCounterControl>();

    protected virtual void Awake()
    {
        viewHP = gameObject.GetComponent<HutPurchaseView>();
        
        // A resource name that appears twice in resourceCounters makes Dictionary.Add throw an
        // ArgumentException.
        if (resCountersDic.Count == 0)
        {
            foreach (ResourceCounterControl resourceCounter in resourceCounters)
            {
                resCountersDic.Add(resourceCounter.GetResourceName(), resourceCounter);
            }
        }
    }

    protected virtual void OnEnable()
    {
        viewHP.buyButtonClick += TryToBuy;
    }
    protected virtual void OnDisable()
    {
        viewHP.buyButtonClick -= TryToBuy;
    }

    void TryToBuy()
    {
        // TrySpendResources either deducts the full price or nothing, so purchaseResult runs only
        // after payment.
        if (ResourcesControl.instance.TrySpendResources(modelHP.priceDic))
        {
            Debug.Log("succesful try");
            modelHP.purchaseResult();
        }
        else
        {
            NTSound.GetSound("error").PlayOneShot();
            viewHP.SendErrorMessage();
        }
    }

    protected void SetPrice()
    {
        float resIncrement;
        foreach (KeyValuePair<ResourceName, ResourceCounterControl> pair in resCountersDic)
        {
            // Counters for resources that are not in the price get 0. ResourceCounterView hides
            // those counters unless showIfZero is set. For example, with a price of {wood: 10} and
            // 5 wood owned, the wood counter shows 10 in the alert colour.
            resIncrement = 0;
            if (modelHP.priceDic.ContainsKey(pair.Key))
            {
                resIncrement = modelHP.priceDic[pair.Key];
            }
            pair.Value.SetResourceNumber(resIncrement, ResourcesControl.instance.GetResourceCount(pair.Key));
        }
    }
}
