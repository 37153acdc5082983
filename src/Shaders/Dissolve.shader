// Blank placeholder for missing art: the real shader is not in this repository.
Shader "Arena/Dissolve"
{
    SubShader { Pass { } }
}
