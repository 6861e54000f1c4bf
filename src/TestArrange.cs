using System.Collections;
using System.Collections.Generic;
using ControlToolkit;
using UnityEngine;

public class TestArrange : MonoBehaviour {

    [SerializeField]
    private ArrangeItemsControl ArrangeItemsControl;

	// Use this for initialization
	void Start () {

        // Four null entries: only the number of entries is set here, with no item data.
        IList items = new ArrayList();
        items.Add(null);
        items.Add(null);
        items.Add(null);
        items.Add(null);

        ArrangeItemsControl.Items = items;
    }

    // Update is called once per frame
    void Update () {
		
	}
}
