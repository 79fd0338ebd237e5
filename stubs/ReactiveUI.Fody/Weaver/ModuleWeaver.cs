// Stand-in of ReactiveUI.Fody's weaver: rewrites the setter of each auto-property marked
// [Reactive] on a ReactiveObject so that it calls ReactiveUI's RaiseAndSetIfChanged on the
// property's backing field with the property's name.
using System.Collections.Generic;
using System.Linq;
using Fody;
using Mono.Cecil;
using Mono.Cecil.Cil;

public class ModuleWeaver : BaseModuleWeaver
{
    private const string ReactiveAttributeName = "ReactiveUI.Fody.Helpers.ReactiveAttribute";

    public override IEnumerable<string> GetAssembliesForScanning()
    {
        yield return "ReactiveUI";
    }

    public override void Execute()
    {
        var raiseAndSet = ModuleDefinition.ImportReference(
            FindTypeDefinition("ReactiveUI.IReactiveObjectExtensions").Methods
                .Single(m => m.Name == "RaiseAndSetIfChanged" && m.Parameters.Count == 4));

        // Only [Reactive] is woven in this stub; ReactiveUI.Fody's weaver also weaves properties
        // marked [ObservableAsProperty].
        foreach (var type in ModuleDefinition.GetTypes().Where(IsReactiveObject))
        {
            foreach (var property in type.Properties)
            {
                if (property.CustomAttributes.All(a => a.AttributeType.FullName != ReactiveAttributeName))
                    continue;

                var field = type.Fields.FirstOrDefault(f => f.Name == $"<{property.Name}>k__BackingField");
                if (field == null || property.SetMethod == null)
                    throw new WeavingException($"[Reactive] {type.FullName}.{property.Name} must be an auto-property with a setter.");

                var call = new GenericInstanceMethod(raiseAndSet);
                call.GenericArguments.Add(type);
                call.GenericArguments.Add(property.PropertyType);

                var body = property.SetMethod.Body;
                body.Instructions.Clear();
                var il = body.GetILProcessor();
                il.Emit(OpCodes.Ldarg_0);
                il.Emit(OpCodes.Ldarg_0);
                il.Emit(OpCodes.Ldflda, field);
                il.Emit(OpCodes.Ldarg_1);
                il.Emit(OpCodes.Ldstr, property.Name);
                il.Emit(OpCodes.Call, call);
                il.Emit(OpCodes.Pop);
                il.Emit(OpCodes.Ret);
                WriteDebug($"[Reactive] woven: {type.FullName}.{property.Name}");
            }
        }
    }

    private static bool IsReactiveObject(TypeDefinition type)
    {
        for (var baseType = type.BaseType; baseType != null; baseType = baseType.Resolve()?.BaseType)
        {
            if (baseType.FullName == "ReactiveUI.ReactiveObject")
                return true;
        }

        return false;
    }
}
