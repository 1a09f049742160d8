/*
 * Inspector sandbox: ExecuteInEditMode makes Update also run in the editor, so editing the input
 * fields immediately recomputes the angle, perpendicular, polar-to-rectangular and reflection
 * results shown in the other public fields.
 */
using UnityEngine;

/// <remarks>
/// Script utilitario - Deve ser removido do projeto antes do build para producao de jogo
/// </remarks>
[ExecuteInEditMode]
public class AngleTest : MonoBehaviour
{
	public Vector2 baseVector;
	public Vector2 vetor1;
	public float angle1;
	public float myMathAngle1;
	public Vector2 vetor1PerpendDirection;
	public Vector2 vetorToTransform;
	public Vector2 outVetorTransformed;
	public float polarAngle;
	public float polarMagnitude;
	public Vector2 retangularResult;

	public Vector2 vetor2;
	public Vector2 vetor2ReflectTo;
	public Vector2 vetor2ReflectResult;

	void Update()
	{
		// Vector2.Angle is unsigned, 0 to 180 degrees, so mirrored vectors read alike.
		angle1 = Vector2.Angle(vetor1, baseVector);

		myMathAngle1 = MyMath.Angle(vetor1);
		MyMath.PerpendDirection(ref vetor1PerpendDirection, ref vetor1);

		MyMath.PolarToRetangular(ref retangularResult, polarMagnitude, polarAngle);

		this.vetor2ReflectResult = Vector2.Reflect(this.vetor2ReflectTo, this.vetor2);
	}
}
