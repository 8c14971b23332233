/*
 * Keeps an int next to a check value computed from it by a fixed polynomial. Reading Value
 * recomputes the check and returns 0 whenever the two disagree; implicit conversions let the
 * struct stand in for int and string.
 */
using UnityEngine;

public struct SecureInteger {
	public int val;
	public int valCheck;

	public SecureInteger(int v){
		val = v;
		valCheck = (((val*val*23)-78)*7+3)*3-45;
	}

	public int Value {
		get{
			// If val changes without valCheck changing, Value reads 0, and so do both conversions.
			if(valCheck == encodeCheck()) return val;
			else return 0;
		}
	}
	
	int encodeCheck(){
		return (((val*val*23)-78)*7+3)*3-45;
	}

	int decodeCheck(){
		return (((int)Mathf.Sqrt((float)(((valCheck+45)/3-3)/7+78)))/23);
	}

	public static implicit operator SecureInteger(int v){
		return new SecureInteger(v);
	}
	
	public static implicit operator int(SecureInteger p){
		return p.Value;
	}
	
	public static bool operator ==(SecureInteger a, SecureInteger b) {
		if (System.Object.ReferenceEquals(a, b)) {
			return true;
		}
		
		if (((object)a == null) || ((object)b == null)) {
			return false;
		}
		
		return a.Equals(b);
	}
	
	public static bool operator !=(SecureInteger a, SecureInteger b) {
		return !(a.Equals(b));
	}

	public static implicit operator string(SecureInteger p){
		return p.Value+"";
	}
}
