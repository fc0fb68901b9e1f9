/*
 * Describes one device check: a factor naming a SystemInfo or webcam property, a comparison and a
 * stored parameter, evaluated when the object is converted to bool. The parameter lives in one of
 * three typed fields. parameterType, chosen from the factor, decides which field the parameter
 * property reads and writes, so the factor must be set before the parameter. A value of -100 in
 * factor or check marks a new, unset factor. Degradation_Factor_Manual carries a fixed grade and
 * always counts as complete.
 */
using UnityEngine;
using System;
using System.Collections.Generic; //possibly unused

[System.Serializable]
public class Degradation_Factor_Manual : Degradation_Factor {
	public Gradation gradation;

	public Degradation_Factor_Manual(Gradation grad){
		gradation = grad;
	}

	public override bool isComplete {
		get{
			return true;
		}
	}

	public static implicit operator Gradation(Degradation_Factor_Manual dfm){
		return dfm.gradation;
	}
}

[System.Serializable]
public class Degradation_Factor {
	[System.Serializable] public enum Factor {FILL_RATE, MEMORY, G_MEMORY, CPU, DEVICE_MODEL, HAS_GYRO, HAS_FORWARD_FACING_CAMERA, HAS_REAR_FACING_CAMERA}
	[System.Serializable] public enum Comparitive {IS, IS_NOT, LESS, GREATER, L_EQUAL, G_EQUAL}

	[SerializeField] int parameter_int = 0;
	[SerializeField] Factor _factor = Factor.HAS_GYRO; //This is needlessly structured and this entire class should be re-written using overrides
	[SerializeField] string parameter_string = string.Empty;
	[SerializeField] bool parameter_bool = true;
	public Comparitive check;

	public Degradation_Factor(){
		// With factor at -100, the bool-factor reset in the setter does not run. parameterType is
		// then object, so the parameter reads as null.
		factor = (Factor)(-100);
		check = (Comparitive)(-100);
	}

	public Factor factor {
		get{return _factor;}
		set{
			_factor = value;
			// Bool factors are only tested for equality, so check becomes IS and the parameter is
			// reset to true.
			if (value == Factor.HAS_GYRO || value == Factor.HAS_FORWARD_FACING_CAMERA || value == Factor.HAS_REAR_FACING_CAMERA){
				check = Comparitive.IS;
				parameter = true;
			}
		}
	}

	/// <summary>
	/// An unset factor or check makes this false. An unset factor also leaves the parameter null
	/// through GetParam.
	/// </summary>
	public virtual bool isComplete {get {return (factor != (Factor)(-100) && 
		                                          check != (Comparitive)(-100) && 
		                                          parameter != null &&
		                                          parameter != string.Empty);
		}}

	public object parameter {
		get {
			return GetParam();
		}
		set{
			SetParam(value);
		}
	}

	/// <summary>
	/// Assigns the fields directly, so the factor setter's reset does not run and the copied check
	/// and bool parameter are kept. The initializer overwrites the sentinels set by the
	/// constructor.
	/// </summary>
	public Degradation_Factor Clone(){
		return new Degradation_Factor(){_factor = _factor, parameter_int = this.parameter_int, parameter_string = this.parameter_string, parameter_bool = this.parameter_bool, check = check};
	}

	/// <summary>
	/// Values are cast to the type the current factor expects, so a string passed for MEMORY throws
	/// InvalidCastException. A null value resets the field to its default.
	/// </summary>
	void SetParam(object v){
		if (parameterType == typeof(string)){
			if (v == null){parameter_string = string.Empty;}
			else {parameter_string = (string)v;}
		}
		else if (parameterType == typeof(int) || parameterType == typeof(int)){
			if (v == null){parameter_int = 0;}
			else {parameter_int = (int)v;}
		}
		else if (parameterType == typeof(bool)){
			if (v == null){parameter_bool = true;}
			else {parameter_bool = (bool)v;}
			check = Comparitive.IS;
		}
	}

	object GetParam(){
		if (parameterType == typeof(string)){return parameter_string;}
		else if (parameterType == typeof(int)){return parameter_int;}
		else if (parameterType == typeof(bool)){return parameter_bool;}
		return null;
	}

	public Type parameterType {
		get {
			switch (factor){
			case Factor.FILL_RATE:
				return typeof(int);
			case Factor.MEMORY:
				return typeof(int);
			case Factor.G_MEMORY:
				return typeof(int);
			case Factor.CPU:
				return typeof(string);
			case Factor.DEVICE_MODEL:
				return typeof(string);
			case Factor.HAS_GYRO:
				return typeof(bool);
			case Factor.HAS_FORWARD_FACING_CAMERA:
				return typeof(bool);
			case Factor.HAS_REAR_FACING_CAMERA:
				return typeof(bool);
			}
			return typeof(object);
		}
	}

	static int FILL_RATE {get {return SystemInfo.graphicsPixelFillrate;}}
	static int MEMORY {get {return SystemInfo.systemMemorySize;}}
	static int G_MEMORY {get {return SystemInfo.graphicsMemorySize;}}
	static string CPU {get {return SystemInfo.processorType;}}
	static string DEVICE_MODEL {get {return SystemInfo.deviceModel;}}
	static bool HAS_GYRO {get {return SystemInfo.supportsGyroscope;}}
	static bool HAS_FORWARD_FACING_CAMERA {get {return HasFrontCam();}}
	static bool HAS_REAR_FACING_CAMERA {get {return HasRearCam();}}

	public static string ComparitiveAsSymbol(Comparitive t){
		// Always indexes the six-symbol table, whose order matches the Comparitive enum. For
		// example, G_EQUAL, value 5, gives ">=".
		return ComparitivesSymbols(typeof(int))[(int)t];
	}

	/// <summary>
	/// Names follow the Factor declaration order and pair by index with FactorInts.
	/// </summary>
	public static string[] FactorNames(){
		return new string[]{"Fill Rate", "Memory", "Graphics Memory", "CPU", "Device Model", "Has Gyroscope", "Has Front-Facing Camera", "Has Rear-Facing Camera"};
	}

	public static int[] FactorInts(){
		return new int[]{0, 1, 2, 3, 4, 5, 6, 7};
	}

	/// <summary>
	/// Strings only get equality symbols because the bool conversion handles just IS and IS_NOT for
	/// them.
	/// </summary>
	public static string[] ComparitivesSymbols(Type t){
		if (t == typeof(string)){return new string[]{"==", "!="};}
		return new string[]{"==", "!=", "<", ">", "<=", ">="};
	}

	public static int[] ComparitivesIndexes(Type t){
		if (t == typeof(string)){return new int[]{0,1};}
		return new int[]{0, 1, 2, 3, 4, 5};
	}

	/// <summary>
	/// Example: factor MEMORY, check G_EQUAL and parameter 2048 give "Memory &gt;= 2048". An unset
	/// factor or check gives an empty string.
	/// </summary>
	public string Stringify(){
		string str = string.Empty;
		if ((int)factor < 0){return string.Empty;}
		if ((int)check < 0){return string.Empty;}
		str += FactorNames()[(int)factor] + " ";
		str += ComparitiveAsSymbol(check) + " ";
		str += parameter.ToString();
		return str;
	}

	/// <summary>
	/// Reads the live device value, boxed. Each case returns the type that parameterType names for
	/// its factor, and the casts in the bool conversion depend on that.
	/// </summary>
	static object ObjectFromEnum(Factor f){
		switch (f){
		case Factor.FILL_RATE: //Fill Rate
			return FILL_RATE;
		case Factor.MEMORY: //Memory Size
			return MEMORY;
		case Factor.G_MEMORY: //Graphics Memory Size
			return G_MEMORY;
		case Factor.CPU: //CPU Type
			return CPU;
		case Factor.DEVICE_MODEL: //Device Model
			return DEVICE_MODEL;
		case Factor.HAS_GYRO: //Has Gyroscrope
			return HAS_GYRO;
		case Factor.HAS_FORWARD_FACING_CAMERA: //Has Front-facing camera
			return HAS_FORWARD_FACING_CAMERA;
		case Factor.HAS_REAR_FACING_CAMERA: //Has Rear-Facing Camera
			return HAS_REAR_FACING_CAMERA;
		}
		return null;
	}

	/// <summary>
	/// Any camera flagged front-facing counts. With no cameras, this and HasRearCam both return
	/// false.
	/// </summary>
	static bool HasFrontCam(){
		foreach (WebCamDevice wcd in WebCamTexture.devices){
			if (wcd.isFrontFacing){return true;}
		}
		return false;
	}

	static bool HasRearCam(){
		foreach (WebCamDevice wcd in WebCamTexture.devices){
			if (!wcd.isFrontFacing){return true;}
		}
		return false;
	}

	public static implicit operator int(Degradation_Factor df){
		return -1; //sigh; Returns -1 if it does not fit another criteria so the compiler doesn't complain about `condition = df;`
	}

	/// <summary>
	/// Compares the live device value, on the left, with the stored parameter. Example: MEMORY with
	/// G_EQUAL and 2048 on a device reporting 4096 is true. Bool factors ignore check and test
	/// equality. String factors with any check but IS or IS_NOT, and unset factors, return false.
	/// </summary>
	public static implicit operator bool(Degradation_Factor df){
		if (df == null){return false;}
		if (df.parameterType == typeof(int)){
			switch (df.check){
			case Comparitive.IS:
				return (int)ObjectFromEnum(df.factor) == (int)df.parameter_int;
			case Comparitive.IS_NOT:
				return (int)ObjectFromEnum(df.factor) != (int)df.parameter_int;
			case Comparitive.GREATER:
				return (int)ObjectFromEnum(df.factor) > (int)df.parameter_int;
			case Comparitive.G_EQUAL:
				return (int)ObjectFromEnum(df.factor) >= (int)df.parameter_int;
			case Comparitive.LESS:
				return (int)ObjectFromEnum(df.factor) < (int)df.parameter_int;
			case Comparitive.L_EQUAL:
				return (int)ObjectFromEnum(df.factor) <= (int)df.parameter_int;
			}
		}
		else if (df.parameterType == typeof(string)){
			switch (df.check){
			case Comparitive.IS:
				return (string)ObjectFromEnum(df.factor) == (string)df.parameter_string;
			case Comparitive.IS_NOT:
				return (string)ObjectFromEnum(df.factor) != (string)df.parameter_string;
			}
		}
		else if (df.parameterType == typeof(bool)){
			return (bool)ObjectFromEnum(df.factor) == (bool)df.parameter_bool;
		}

		return false;
	}
}
