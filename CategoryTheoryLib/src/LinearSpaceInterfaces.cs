/*
 * Interfaces for two-dimensional linear spaces: invertible values, scaling and addition, elements
 * backed by a Vector2, and maps between spaces tagged by LinearSpace2 types, with a two-way
 * variant that adds BackMap.
 */
using UnityEngine;


namespace CategoryTheoryLib
{
    public interface IInvertable<out T>
    {
        T Invert { get; }
    }

    public interface IVectorSpace<T>
    { 
        T Multiply(float a); 
        T Plus(T other); 
    }

    public interface IElement<T1>
    {
        Vector2 Vector2 { get; }
    }

    public interface ILinearMap2<T1,T2>
        where T1 : LinearSpace2
        where T2 : LinearSpace2 
    {
        XVector2<T2> Map(XVector2<T1> value);
    }

    public interface IBilinearMap2<T1,T2> : ILinearMap2<T1,T2>
        where T1 : LinearSpace2
        where T2 : LinearSpace2 
    {
        XVector2<T1> BackMap(XVector2<T2> value);
    } 
}
