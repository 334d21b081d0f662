/// <summary>
/// Returns the offset that centers an element in a container, halving with integer division: 101
/// and 50 give 25.
/// </summary>
public static class Centrador 

{
	//Función para ajustar objetos
	public static int CentrarElemento(int  tamContenedor, int tamElemento)
	{
		double mitadContenedor = tamContenedor / 2;
		double mitadElemento = tamElemento / 2; 
		
		return (int)(mitadContenedor - mitadElemento);
	}

}
