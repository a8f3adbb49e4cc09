/*
 * Exercises Newtonsoft Json.NET and the generic collections with fixed sample data, writing
 * results to the Unity console. Start runs only the dictionary deserialization test; the other
 * public methods run only when called from elsewhere. Fruit carries two string properties that
 * Json.NET reads and writes by name, and BadGuy orders itself by power so List.Sort can use it.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

public class JsonTesting01 : MonoBehaviour 
{
    public Fruit fruitObject;
    public Fruit deserializedFruitObject;

    void Start () 
    {
        DeserializedDictionaryTesting();
    }

    void Update () 
    {

    }

    public void SimpleSerializedTesting()
    {
        fruitObject = new Fruit("Apple", "RM1.30");
        // Public properties serialize under their own names, giving a JSON object with name and
        // price keys.
        string serializedString = JsonConvert.SerializeObject(fruitObject);
        Debug.Log("Finish serialized: " + serializedString);

        deserializedFruitObject = JsonConvert.DeserializeObject<Fruit>(serializedString);
        Debug.Log("Deserialized object: " + deserializedFruitObject.name);
    }

    public void ListOfObjectsTesting()
    {
        List<BadGuy> badGuys = new List<BadGuy>();

        badGuys.Add(new BadGuy("Harvey", 50));
        badGuys.Add(new BadGuy("Magneto", 100));
        badGuys.Add(new BadGuy("Pip", 5));

        // Sorting uses BadGuy.CompareTo, so the printout runs Pip 5, Harvey 50, Magneto 100.
        badGuys.Sort();

        foreach(BadGuy guy in badGuys)
        {
            print(guy.name + " " + guy.power);
        }

        badGuys.Clear();
    }

    public void DictionaryTesting()
    {
        Dictionary<string, BadGuy> badGuys = new Dictionary<string, BadGuy>();

        BadGuy bg1 = new BadGuy("Harvey", 50);
        BadGuy bg2 = new BadGuy("Magneto", 100);

        badGuys.Add("gangster", bg1);
        badGuys.Add("mutant", bg2);

        BadGuy temp = null;

        // The missed lookup returns false and sets temp to null. The next lookup succeeds and
        // leaves Harvey in temp, which the later log prints.
        if(badGuys.TryGetValue("birds", out temp))
        {
            Debug.Log("Success!!");
        }
        else
        {
            Debug.Log("Failure!!");
        }

        if(badGuys.TryGetValue("gangster", out temp))
        {
            Debug.Log("Success!!");
        }
        else
        {
            Debug.Log("Failure!!");
        }

        Debug.Log("display temp: " + temp.name);

        // Unlike TryGetValue, the indexer throws KeyNotFoundException when the key is absent.
        BadGuy magneto = badGuys["mutant"];
        Debug.Log("magneto: " + magneto.power);
    }

    public void ListOfObjectsSerializedTesting()
    {
        List<Fruit> fruitList = new List<Fruit>();

        fruitList.Add(new Fruit("Apple", "RM1.30"));
        fruitList.Add(new Fruit("Mango", "RM2.00"));
        fruitList.Add(new Fruit("Watermelon", "RM5.50"));

        foreach(Fruit fruit in fruitList)
        {
            Debug.Log(fruit.name + ", " + fruit.price);
        }

        string serializedString = JsonConvert.SerializeObject(fruitList);
        Debug.Log("serializedString: " + serializedString);

        List<Fruit> deserializedList = JsonConvert.DeserializeObject<List<Fruit>>(serializedString);

        foreach(Fruit fruit in deserializedList)
        {
            Debug.Log(fruit.name + ", " + fruit.price);
        }
    }

    public void DeserializedObjectTesting()
    {
        string pineappleString = "{\"name\":\"Pineapple\",\"price\":\"RM9.90\"}";
        // Fruit's only constructor takes arguments, yet name and price are still filled from the
        // matching JSON keys.
        Fruit pineapple = JsonConvert.DeserializeObject<Fruit>(pineappleString);
        Debug.Log(pineapple.name + "," + pineapple.price);

        string durianString = "{\"name\":\"Durian\"}";
        // The JSON has no price key, so price stays null and the log prints "Durian," with nothing
        // after the comma.
        Fruit durian = JsonConvert.DeserializeObject<Fruit>(durianString);
        Debug.Log(durian.name + "," + durian.price);

        string fruitListString = "[{\"name\":\"Apple\",\"price\":\"RM1.30\"},{\"name\":\"Mango\",\"price\":\"RM2.00\"}]";
        List<Fruit> fruitList = JsonConvert.DeserializeObject<List<Fruit>>(fruitListString);

        foreach(Fruit fruit in fruitList)
        {
            Debug.Log(fruit.name + "," + fruit.price);
        }
    }

    public void SerializedDictionaryTesting()
    {
        Dictionary<string, string> wordDictionary = new Dictionary<string, string>();

        wordDictionary.Add("First", "How");
        wordDictionary.Add("Second", "are");
        wordDictionary.Add("Third", "you");

        // Indented output spreads the same JSON object across lines. Both strings map the keys
        // First, Second and Third to the three words.
        string dictionarySerializedString1 = JsonConvert.SerializeObject(wordDictionary, Formatting.Indented);
        Debug.Log("dictionarySerializedString1 with formatting: " + dictionarySerializedString1);

        string dictionarySerializedString2 = JsonConvert.SerializeObject(wordDictionary);
        Debug.Log("dictionarySerializedString2 without formatting: " + dictionarySerializedString2);

        Dictionary<string, Fruit> fruitDictionary = new Dictionary<string, Fruit>();

        Fruit dragonfruit = new Fruit("Dragonfruit", "RM3.30");
        Fruit pear = new Fruit("Pear", "RM0.60");

        fruitDictionary.Add("First", dragonfruit);
        fruitDictionary.Add("Second", pear);

        // Each Fruit value becomes a nested object holding its name and price, under its
        // dictionary key.
        string fruitSerializedString1 = JsonConvert.SerializeObject(fruitDictionary, Formatting.Indented);
        Debug.Log("dictionarySerializedString1 with formatting: " + fruitSerializedString1);

        string fruitSerializedString2 = JsonConvert.SerializeObject(fruitDictionary);
        Debug.Log("dictionarySerializedString2 without formatting: " + fruitSerializedString2);
    }

    public void DeserializedDictionaryTesting()
    {
        Dictionary<int, string> numberDictionary = new Dictionary<int, string>();
        string numberString = "{\"1\":\"One\",\"2\":\"Two\",\"3\":\"Three\"}";

        // JSON object keys are always strings; Json.NET converts "1", "2" and "3" to int keys, so
        // the lookups below use integers. The empty dictionary created above is replaced, not
        // filled.
        numberDictionary = JsonConvert.DeserializeObject<Dictionary<int, string>>(numberString);

        Debug.Log(numberDictionary[1]);
        Debug.Log(numberDictionary[2]);
        Debug.Log(numberDictionary[3]);

        Dictionary<int, Fruit> fruitDictionary = new Dictionary<int, Fruit>();
        string fruitString = "{\"1\":{\"name\":\"Grape\",\"price\":\"RM2.20\"},\"2\":{\"name\":\"Berry\",\"price\":\"RM0.30\"}}";

        // The same key conversion with Fruit values: key 1 yields Grape and key 2 yields Berry.
        fruitDictionary = JsonConvert.DeserializeObject<Dictionary<int, Fruit>>(fruitString);

        Debug.Log(fruitDictionary[1].name);
        Debug.Log(fruitDictionary[2].name);
    }

    public class Fruit
    {
        public Fruit(string in_name, string in_price)
        {
            name = in_name;
            price = in_price;
        }

        public string name { get; set; }
        public string price { get; set; }
    }

    public class BadGuy : System.IComparable<BadGuy>
    {
        public string name;
        public int power;

        public BadGuy(string newName, int newPower)
        {
            name = newName;
            power = newPower;
        }

        /// <summary>
        /// Sorts ascending by power, and any instance ranks above null. Example: Harvey against
        /// Magneto gives 50 - 100 = -50, so Harvey comes first.
        /// </summary>
        public int CompareTo(BadGuy other)
        {
            if(other == null)
            {
                return 1;
            }

            return power - other.power;
        }
    }
}
