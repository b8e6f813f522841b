using UnityEngine;

public class PlayButtonAnim : MonoBehaviour {
	
	public void CallAnimation(){
		// Random.Range with ints excludes 3, so each of scale, rotate or nothing has a one in
		// three chance.
		int randomNumber = Random.Range(0, 3); //Elige una animacion

		if(randomNumber==0){ //Si es cero, lanza la de escalar
			GetComponent<Animator>().SetTrigger("Scale");
		} else if(randomNumber==1){ //Si es uno, la de girar
			GetComponent<Animator>().SetTrigger("Rotate");
		} else if(randomNumber==2){ //Si es dos no hace nada 
		}
	}
}
