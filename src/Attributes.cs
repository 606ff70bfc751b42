namespace BRIREVAN {
 using UnityEngine;

 /// <summary>
 /// Holds the type whose values the masked field is drawn against.
 /// </summary>
 public class BitMaskAttribute : PropertyAttribute {
  public System.Type propType;

  public BitMaskAttribute(System.Type aType) {
   propType = aType;
  }
 }

 /// <summary>
 /// Custom MonoBehavior property in environment that can be used to tag and show-onlies vs Inspector fields.
 /// </summary>
 public class ShowOnlyAttribute : PropertyAttribute {
 }
}
